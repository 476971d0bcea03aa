/*
 * Prepares the process environment for an embedded Python runtime and starts it through
 * Python.NET. The constructor records the current PYTHONNET_PYDLL and PATH values, sets
 * PYTHONNET_PYDLL to python39.dll and puts the emb-python folder under sCurrentPath at the front
 * of PATH. It then initialises the engine and adds sImportPy to sys.path. The finalizer writes the
 * recorded values back and shuts the engine down; Dispose shuts it down and suppresses the
 * finalizer, so the recorded variables are restored only on the finalizer path.
 */
using System;
using System.Linq;

using System.IO;

using Python.Runtime;

namespace NorleTor
{
    #region 機能外出し用 2023/4/26 プロセスの並列実行に伴う処理の共有化
    ///2023/4/26 //
    ///Pythonの実行はプロセスが単独でなければ、メモリ軒不足にて起動しない
    ///上記を防ぐため外出ししたPythonからアクセスするための機能

    /// <summary>
    /// 
    /// 機能外出しに共通に使用するpythonの環境設定
    /// コンストラクを内の一連にて実施していた
    /// </summary>
    class clsPythonFunc : IDisposable
    {
        #region メモ
        //2023/4/14 提示用汎用資料の自動作成の実行にて、pythonの関数
        //pandas.DataFrame.size
        //pandas.DataFrame.shape
        //pandas.Index
        //pandas.Index.shape
        //pandas.Index.size
        //Python.Runtime.PythonException : 0xC0000005
        //正体不明のエラー的な問題
        //使用する可能性もある・・・
        #endregion 

        //定数
        private const string STR_ENV_VAR_PYTHONNET_PYDLL = "PYTHONNET_PYDLL";
        private const string STR_ENV_PATH = "PATH";
        private const string STR_PYTHON_DLL = "python39.dll";

        public dynamic Worker { get; private set; }

        private string _BeforeEnvironmentalVariables = "";
        private string _BeforePath = "";
        private string _CheckPath = "";

        private IntPtr _threadState = default;
        private IntPtr _gilState = default;
        private IntPtr _gil = default;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sImportPy"></param>
        public clsPythonFunc(string sCurrentPath, string sImportPy, bool bDebug)
        {
            //Python.NET は通常 Windows レジストリにある Python インストール情報に基づいて、

            //引数はNorleTorの位置　これを元に

            // 使用する Python バージョンを判断します。
            //【事前確認】
            // 環境変数PYTHONNET_PYDLLに使用したいPythonの名称を指定しておくとそのPythonが使用されます。
            // ただし、設定できるPythonはPythonのバージョン2.5対応以上であることを確認してください。
            // 2.5対応は、dllがpython25.dllと対応することを示しています。

            try
            {
                //現在の環境変数値を取得
                string sEnvVarPYTHONNET_PYDLL = Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
                // Python.NET reads PYTHONNET_PYDLL to choose the Python library it loads, so the
                // variable is set here before PythonEngine.Initialize; an earlier value is kept
                // for the finalizer to restore.
                const string sPyHomDll = STR_PYTHON_DLL;
                string sSetEnvVarPYTHONNET_PYDLL = sPyHomDll;

                _BeforeEnvironmentalVariables = "";
                // If another value was already set, it is saved and replaced by the DLL name.
                if (sEnvVarPYTHONNET_PYDLL!=null && sEnvVarPYTHONNET_PYDLL.ToString().Length > 0)
                {
                    var v = sEnvVarPYTHONNET_PYDLL .ToString();
                    _BeforeEnvironmentalVariables = v;
                }
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, sSetEnvVarPYTHONNET_PYDLL);
                // python プロセスカレント作業ディレクトリの設定
                sEnvVarPYTHONNET_PYDLL = Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
                string sEmbedPythonFull;

                //現在の環境変数値を取得
                sEnvVarPYTHONNET_PYDLL = Environment.GetEnvironmentVariable(STR_ENV_PATH);
                string sPath = Path.Combine(sCurrentPath, @"emb-python");
                _BeforePath = "";
                if (sEnvVarPYTHONNET_PYDLL != null && sEnvVarPYTHONNET_PYDLL.ToString().Length > 0)
                {
                    var v = sEnvVarPYTHONNET_PYDLL.ToString();
                    _BeforePath = v;
                }

                // ExpandEnvironmentVariables resolves any %NAME% tokens in the folder path before
                // it is added to PATH.
                sEmbedPythonFull = Environment.ExpandEnvironmentVariables(sPath);

                AddEnvPath(sEmbedPythonFull);
                // python プロセスの確認
                sEnvVarPYTHONNET_PYDLL = Environment.GetEnvironmentVariable(STR_ENV_PATH);
            }
            catch(Exception e)
            {
                 // An environment failure is only reported; the constructor still goes on to
                 // initialise the engine below.
                 clsImgAggrPrj.clsCommonUtil.showMsg(($"ERR: Env [{e.Message}]"), 0);
            }


            //2023/6/30　pythonのランタイムを起動
            PythonEngine.Initialize();
            // BeginAllowThreads releases the interpreter lock held by the initialising thread so
            // that Py.GIL, here or on other threads, can acquire it; EndAllowThreads afterwards
            // restores this thread's state and reclaims the lock.
            var state = PythonEngine.BeginAllowThreads();
            //pythonの処理開始
            using (Py.GIL())
            {
                //フォルダから拡張クラスの読み込み
                //import方の拡張は任意メソッド「sys.path.append()」

                dynamic sys = Py.Import("sys");
                // Adding sImportPy to sys.path lets later imports find modules in that folder.
                sys.path.append(sImportPy);

                dynamic version = sys.version;

                string sVersion = string.Format("Python Ver:{0}", version);
            }
            PythonEngine.EndAllowThreads(state);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsPythonFunc()
        {
            // An empty saved value means no earlier value was recorded, so the variable is deleted
            // by setting it to null instead of being left at python39.dll.
            if (_BeforeEnvironmentalVariables.Length > 0)
            {
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, _BeforeEnvironmentalVariables);
            }
            else
            {
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, null);
            }

            _CheckPath = Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);

            // PATH is restored the same way, which also drops the emb-python entry the constructor
            // added.
            if (_BeforePath.Length > 0)
            {
                Environment.SetEnvironmentVariable(STR_ENV_PATH, _BeforePath);
            }
            else
            {
                Environment.SetEnvironmentVariable(STR_ENV_PATH, null);
            }
            _CheckPath = Environment.GetEnvironmentVariable(STR_ENV_PATH);

            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both Dispose and the finalizer shut the engine down; bDisposing does not change what
        /// happens.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            //ここで止まる　プロセスは動いていないのに　アンマウントしないため
            PythonEngine.Shutdown();
        }

        /// <summary>
        /// 環境変数にパスを追加
        /// </summary>
        /// <param name="paths"></param>
        private void AddEnvPath(params string[] paths)
        {
            var currentValue = Environment.GetEnvironmentVariable(STR_ENV_PATH);
            // The current PATH is split on the platform separator, and each non-empty path that is
            // not already present by exact string match is inserted at the front; PATH A;B plus C
            // gives C;A;B, and with several arguments the last one ends up first.
            var values = System.Linq.Enumerable.ToList(currentValue.Split(Path.PathSeparator));
            foreach (String path in paths)
            {
                if (path.Length > 0 && !System.Linq.Enumerable.Contains(values, path))
                {
                    values.Insert(0, path);
                }
            }
            // The change applies only to this process's environment, not to user or machine
            // settings.
            Environment.SetEnvironmentVariable(STR_ENV_PATH, string.Join(Path.PathSeparator.ToString(), values), EnvironmentVariableTarget.Process);
        }
    }
    #endregion 
}
