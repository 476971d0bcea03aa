using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;

using clsImgAggrPrj;
using NorleTor.Properties;
using NorleTor;

namespace NorleTor
{
	public partial class fmAnaPlt : System.Windows.Forms.Form
	{
		//データファイルのチェック
		private bool CheckEntryDat(string file, ref string retErr)
		{
			retErr = "";
			bool bRet = true;
			// Only the first configured extension is accepted, and String.Equals compares it
			// case-sensitively.
			if (!(clsCommonUtil.getFileExtension(file).Equals(FORM_MAIN.SAVE_FILE_EXTENSION[0])))
			{
				retErr += " - Not a dat file.\r\n";
				retErr += "  [" + file + "]\r\n";
				bRet = false;
			}

			return bRet;
		}
		//解析用のファイル登録
		private void EntryAnaFileList(string[] arrFile)
		{
			string sMsgMain = "";
			bool bAdd = false;

			int iProg = 0;

			List<string> arrEntryFile = new List<string>();
			arrEntryFile.Clear();

			//Fileを読み込む
			SetStatuslbl("dat file loading...");
			tsProgress_Set(arrFile.Length, 0);
			tsProgress_Visible(true);

			foreach (string file in arrFile)
			{
				// The limit is checked before each file, so once it is reached the remaining files
				// are skipped, including ones already in the list. The break leaves the limit
				// message in sMsgMain for the report after the loop.
				if (m_arrAnalysisList.Count >= _cAnaConfPrc.ANA_SYSTEM_INFO.AnalysisMaxPlot)
				{
					sMsgMain = string.Format(" - The number of the selected file exceeds the maximum value.(MAX: {0})\r\n", _cAnaConfPrc.ANA_SYSTEM_INFO.AnalysisMaxPlot);
					break;
				}

				sMsgMain = "";

				if (CheckEntryDat(file, ref sMsgMain))
				{
					clsAnalysisInfo cAna = new clsAnalysisInfo();
					clsAnaGuiResult cGui = new clsAnaGuiResult();

					cAna.bEnable = true;
					cAna.sFileName = file;
					// Factor and concentration start at 1, so loaded data are unscaled until they
					// are set in the list.
					cAna.cOrgData.dFactor = 1;
					cAna.cOrgData.dConc = 1;

					// ファイルの区切り文字に合わせて読込みを行います
					bool bLnRet = false;

					sMsgMain = "";
					// Delimiters are tried in the order tab, two spaces, one space, comma, and the
					// first one that gives at least one data row wins. A call that returns false
					// ends the chain, so the later delimiters are not tried for that file.
					if (clsDatUtil.LoadDatLnAnalysisToNorleTor
					   (file, "\t", m_cAnaFrmData.emClass, ref cAna, ref cGui, ref sMsgMain))
					{
						// 読込み可能ファイル
						if (cAna.cOrgData.arrData.Count > 0)
							bLnRet = true;
						else
						{
							sMsgMain = "";
							if (clsDatUtil.LoadDatLnAnalysisToNorleTor
							   (file, "  ", m_cAnaFrmData.emClass, ref cAna, ref cGui, ref sMsgMain))
							{
								// 読込み可能ファイル
								if (cAna.cOrgData.arrData.Count > 0)
									bLnRet = true;
								else
								{
									sMsgMain = "";
									if (clsDatUtil.LoadDatLnAnalysisToNorleTor
									   (file, " ", m_cAnaFrmData.emClass, ref cAna, ref cGui, ref sMsgMain))
									{
										// 読込み可能ファイル
										if (cAna.cOrgData.arrData.Count > 0)
											bLnRet = true;
										else
										{
											sMsgMain = "";
											if (clsDatUtil.LoadDatLnAnalysisToNorleTor
											   (file, ",", m_cAnaFrmData.emClass, ref cAna, ref cGui, ref sMsgMain))
											{
												// 読込み可能ファイル
												if (cAna.cOrgData.arrData.Count > 0)
													bLnRet = true;
											}
										}
									}
								}
							}
						}
					}

					if (bLnRet)
					{
						cAna.emClass = m_cAnaFrmData.emClass;

						if (m_arrAnalysisList.Count == 0)
						{
							// The first file loaded into an empty list becomes the standard used
							// for scale fitting.
							cAna.bStd = true; // 初めて読み込んだファイルをStdファイルに設定
						}
						// GUI解析用データファイルの追加
						_cAnaPlt.AddFileToFrmInfo(cAna.sFileName, ref m_cAnaFrmData);

						if (cAna.emClass.Equals(emAnaPltMode.Guinier) || cAna.emClass.Equals(emAnaPltMode.N_Kratky))
						{
							cGui.FileName = cAna.sFileName;
						}

						// すでに登録済みのファイルをもう一度登録する場合は、すでに登録されているファイルの情報で上書きする
						int idx = CheckDuplicateData(file);
						// Loading a path that is already listed replaces the entry in place and
						// keeps its slot, id and standard flag. m_arrAnaGuiResult uses the same
						// idx, so in Guinier and N_Kratky modes both lists must stay in the same
						// order.
						if (idx >= 0)
						{
							cAna.sId = m_arrAnalysisList[idx].sId;
							cAna.bStd = m_arrAnalysisList[idx].bStd;
							// Gui
							if (cAna.emClass.Equals(emAnaPltMode.Guinier) || cAna.emClass.Equals(emAnaPltMode.N_Kratky))
							{
								cGui.Id = m_arrAnaGuiResult[idx].Id;
							}
							m_arrAnalysisList.RemoveAt(idx);
							m_arrAnalysisList.Insert(idx, cAna);

							// Gui
							if (cAna.emClass.Equals(emAnaPltMode.Guinier) || cAna.emClass.Equals(emAnaPltMode.N_Kratky))
							{
								// 指定の関数を使う
								if (cAna.emClass.Equals(emAnaPltMode.N_Kratky))
								{
									// In N_Kratky mode Rg is fitted here, before UpdateDataRange
									// multiplies q by this Rg.
									GetGuiResultUpdate(cAna, _emNkratkyAutorg, ref cGui);
								}
								m_arrAnaGuiResult.RemoveAt(idx);
								m_arrAnaGuiResult.Insert(idx, cGui);
							}
						}
						else
						{
							cAna.sId = GetId();
							// Colour -1 is temporary; all colours are reassigned after the loop.
							cAna.iColor = -1;
							m_arrAnalysisList.Add(cAna);

							// Gui
							if (cAna.emClass.Equals(emAnaPltMode.Guinier) || cAna.emClass.Equals(emAnaPltMode.N_Kratky))
							{
								cGui.Id = cAna.sId;
								// 指定の関数を使う
								if (cAna.emClass.Equals(emAnaPltMode.N_Kratky))
								{
									GetGuiResultUpdate(cAna, _emNkratkyAutorg, ref cGui);
								}
								m_arrAnaGuiResult.Add(cGui);
							}
						}

						bAdd = true;

						arrEntryFile.Add(cAna.sFileName);
					}
					else
					{
						clsCommonUtil.showMsg(sMsgMain, 0);
					}
				}

				iProg++;
				tsProgress_Update(iProg);
			}

			UpdateDataRange();

			tsProgress_Update(tsProgress.Maximum);
			tsProgress_Visible(false);
			SetStatusDone();

			// Only the message left by the last processed file, or the limit message, is reported
			// here.
			if (sMsgMain.Length > 0)
			{
				sMsgMain = "File load was failed.\r\n\r\n" + sMsgMain;
				clsCommonUtil.showMsg(sMsgMain, 0);
			}

			if (bAdd)
			{
				if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier) || m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky))
				{
					pnlGuiResult_SetDataAll(sbvGuiResult.Value);
					sbvGuiResult_SetMaximum();
				}

				_cAnaPlt.UpdateArrAnaListInfo(m_cAnaFrmData);

				FORM_MAIN.UpdateAnaPltList();

				clsColorInfo fixColor = new clsColorInfo(255, 238, 0, 0);
				_cColorTable.createColorTable(m_cAnaFrmData.arrFile.Count, 0, fixColor, null, null, null, emColorTableMode.ALL, false, false);

				for (int i = 0; i < m_arrAnalysisList.Count; i++)
				{
					// Colour indices wrap around the table. With 10 colours, the file at index 11
					// gets colour 1.
					m_arrAnalysisList[i].iColor = i % _cColorTable.m_arrColorIndex.Length;
				}

				// ファイルリストを更新
				this.dgPltFileList.CellValueChanged -= new DataGridViewCellEventHandler(this.dgPltFileList_CellValueChanged);
				// The edit handler is detached around this refill so that filling cells does not
				// trigger it.
				dgPltFileList_Set();
				this.dgPltFileList.CellValueChanged += new DataGridViewCellEventHandler(this.dgPltFileList_CellValueChanged);

				// save log
				List<string> arrAddFiles = new List<string>();
				arrAddFiles.Clear();
				SetAddFileLog(arrEntryFile, ref arrAddFiles);
			}
		}

		// 指定の関数で解析結果を更新
		private bool GetGuiResultUpdate(clsAnalysisInfo cAna, emAutorgAppIndex emAutorg, ref clsAnaGuiResult retResult)
		{
			bool bRet = false;

			switch (emAutorg)
			{
				case emAutorgAppIndex.Autorg: bRet = AutorgOne(cAna, ref retResult); break;
				case emAutorgAppIndex.Autorg_kek: bRet = AutorgKekOne(cAna, ref retResult); break;
			}

			if (bRet)
			{
				// The Rg scale limit is computed only after a successful fit. An unknown fit
				// method returns false.
				GetSRgLimit(cAna, retResult.cRangeXsq, retResult.Rg, ref retResult.cSRgLimit);
			}

			return bRet;
		}

		// プロット用データX重複除去データセットの更新
		private void UpdateDataRange()
		{
			// Builds the sorted list of distinct x values over all files: q² in Guinier mode, q in
			// Log and Kratky modes, and q·Rg in N_Kratky mode. Values are compared exactly, so 0.1
			// and 0.1000001 are both kept.
			m_arrDataRange = null;

			List<double> arrDataX = new List<double>();
			arrDataX.Clear();

			//重複除去値リスト
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				// XsqからIndex変換のため必要
				for (int j = 0; j < m_arrAnalysisList[i].cOrgData.arrData.Count; j++)
				{
					double dVal = 0d;

					switch (m_cAnaFrmData.emClass)
					{
						case emAnaPltMode.Guinier:
							dVal = m_arrAnalysisList[i].cOrgData.arrData[j].dFirstSq;
							break;
						case emAnaPltMode.Log:
						case emAnaPltMode.Kratky:
							dVal = m_arrAnalysisList[i].cOrgData.arrData[j].dFirst;
							break;
						case emAnaPltMode.N_Kratky:
							dVal = m_arrAnalysisList[i].cOrgData.arrData[j].dFirst;
							// Relies on m_arrAnaGuiResult[i] belonging to m_arrAnalysisList[i].
							dVal *= m_arrAnaGuiResult[i].Rg;

							break;
					}

					if (Array.IndexOf(arrDataX.ToArray(), dVal) < 0)
					{
						arrDataX.Add(dVal);
					}
				}
			}
			m_arrDataRange = new double[arrDataX.Count];
			m_arrDataRange = arrDataX.ToArray();
			Array.Sort(m_arrDataRange); // 昇順ソート
		}

		private bool CheckDataCount()
		{
			bool bRet = false;

			if (m_arrAnalysisList.Count == 0)
			{
				bRet = false;
			}

			// True only when at least one file is enabled. An empty list gives false.
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				if (m_arrAnalysisList[i].bEnable)
				{
					bRet = true;
					break;
				}
			}

			return bRet;
		}

		// 現在のプロット表示数を取得する
		private int GetDataCount()
		{
			int iCount = 0;

			if (m_arrAnalysisList.Count > 0)
			{
				for (int i = 0; i < m_arrAnalysisList.Count; i++)
				{
					if (m_arrAnalysisList[i].bEnable)
						iCount++;
				}
			}

			return iCount;
		}

		// 右クリックメニューのメッセージ
		private string GetMsgOnttpBtn()
		{
			string sRet = "";

			if (m_bShowRight == true)
			{
				sRet = "Hide the information";
			}
			else
			{
				sRet = "Display the information";
			}

			return sRet;
		}

		// 解析データの重複チェック
		private int CheckDuplicateData(string sFile)
		{
			int iRet = -1;

			// The full path is compared exactly and case-sensitively, and the first match wins.
			var iList = from ano in m_arrAnalysisList.Select((item, index) => new { Item = item, Index = index })
						where (ano.Item.sFileName == sFile)
						select ano.Index;

			List<int> ckList = iList.ToList<int>();
			if (ckList.Count == 0)
				iRet = -1;
			else if (ckList[0] < 0)
				iRet = -1;
			else
				iRet = ckList[0];

			return iRet;
		}

		// グラフ色付きのサンプルを取得
		private Bitmap GetSampleBmp(int color)
		{
			Color cGrp = Color.Empty;
			cGrp = GetPlotColor(color);

			return (clsCommonUtil.getSampleBitmap(Color.White, cGrp, 15, 10));
		}

		// ファイルリストの基準値ファイルのインデックスを取得
		private int GetStdIdxToDgPltFileList()
		{
			int iRet = -1;

			// The standard file counts only while it is enabled. A disabled standard gives -1.
			if (CheckDataCount())
				for (int i = 0; i < m_arrAnalysisList.Count; i++)
				{
					if (m_arrAnalysisList[i].bEnable)
					{
						if (m_arrAnalysisList[i].bStd)
						{
							iRet = i;
							break;
						}
					}
				}

			return iRet;
		}

		// スケール調整用にRgから範囲を計算
		private bool GetSRgLimit(clsAnalysisInfo cAna, clsDblRange cRangeXSq, double dRg, ref clsDblRange retLimit)
		{
			bool bRet = false;
			// On failure the limit stays (NaN, NaN).
			retLimit = new clsDblRange(double.NaN, double.NaN);

			double dStart = double.NaN;
			double dStartVal = double.NaN;
			double dEndVal = double.NaN;

			clsDblRange cAnaxRgIdx = new clsDblRange(double.NaN, double.NaN);
			cAna.cOrgData.GetIndexRangeToAxisXSqRange(cRangeXSq, ref cAnaxRgIdx);

			// check error
			if (!clsCommonUtil.checkDoubleValueEnable(cAnaxRgIdx.Min) || !clsCommonUtil.checkDoubleValueEnable(cAnaxRgIdx.Max))
			{
				bRet = false;
			}
			else
			{
				// The q² range is turned into row indices, and q at those rows is scaled by Rg.
				// With q from 0.01 to 0.05 and Rg 30 the limit is 0.3 to 1.5.
				dStart = cAna.cOrgData.arrData[(int)cAnaxRgIdx.Min].dFirst;
				double dLast = cAna.cOrgData.arrData[(int)cAnaxRgIdx.Max].dFirst;

				dStartVal = dStart * dRg;
				dEndVal = dLast * dRg;

				retLimit = new clsDblRange(dStartVal, dEndVal);

				bRet = true;
			}

			return bRet;
		}

		//基準値ファイル設定
		private void SetBaseArrList(int idx)
		{
			// Exactly one entry ends up as the standard. An idx outside the list clears them all.
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				if (i == idx)
				{
					m_arrAnalysisList[i].bStd = true;
				}
				else
				{
					m_arrAnalysisList[i].bStd = false;
				}
			}
		}

		// 表示用値の更新
		private void UpdateAnaShowData(ref clsAnalysisInfo retAna)
		{
			double dMaxLogValue = double.NaN;
			double dMinLogValue = double.NaN;
			double dMaxLnValue = double.NaN;
			double dMinLnValue = double.NaN;

			for (int j = 0; j < retAna.cShowData.arrData.Count; j++)
			{
				stAnalysisData dAnaData = retAna.cShowData.arrData[j];

				dAnaData.dLogI = double.NaN;
				dAnaData.dLogSigma = double.NaN;
				dAnaData.dLnI = double.NaN;
				dAnaData.dLnSigma = double.NaN;

				// Shown values are the original values times the factor. cOrgData must have at
				// least as many rows as cShowData.
				dAnaData.dI = retAna.cOrgData.arrData[j].dI * retAna.cShowData.dFactor;
				dAnaData.dSigma = retAna.cOrgData.arrData[j].dSigma * retAna.cShowData.dFactor;
				dAnaData.dIQ2 = retAna.cOrgData.arrData[j].dIQ2 * retAna.cShowData.dFactor;
				dAnaData.dIQ2Sigma = retAna.cOrgData.arrData[j].dIQ2Sigma * retAna.cShowData.dFactor;

				// Logs are taken only for positive values. Zero or negative intensities and sigmas
				// stay NaN.
				if (dAnaData.dI > 0)
				{

					dAnaData.dLogI = Math.Log10(dAnaData.dI);
					dAnaData.dLnI = Math.Log(dAnaData.dI);

					if (!clsCommonUtil.checkDoubleValueEnable(dMinLogValue))
						dMinLogValue = dAnaData.dLogI;
					if (!clsCommonUtil.checkDoubleValueEnable(dMaxLogValue))
					{
						dMaxLogValue = dAnaData.dLogI;
					}

					if (dMinLogValue > dAnaData.dLogI) dMinLogValue = dAnaData.dLogI;
					if (dMaxLogValue < dAnaData.dLogI) dMaxLogValue = dAnaData.dLogI;

					if (!clsCommonUtil.checkDoubleValueEnable(dMaxLnValue))
						dMaxLnValue = dAnaData.dLnI;
					if (!clsCommonUtil.checkDoubleValueEnable(dMinLnValue))
					{
						dMinLnValue = dAnaData.dLnI;
					}

					if (dMaxLnValue < dAnaData.dLnI) dMaxLnValue = dAnaData.dLnI;
					if (dMinLnValue > dAnaData.dLnI) dMinLnValue = dAnaData.dLnI;
				}

				if (dAnaData.dSigma > 0)
				{
					dAnaData.dLogSigma = Math.Log10(dAnaData.dSigma);
					dAnaData.dLnSigma = Math.Log(dAnaData.dSigma);
				}

				retAna.cShowData.arrData.RemoveAt(j);
				retAna.cShowData.arrData.Insert(j, dAnaData);
			}
		}

		// 表示用のArrAnalysisとファイルリストを同期
		private void SetArrAnalysisListToDG()
		{
			//dgPltFileListをArrAnalysisListとみなしArrAnalysisListを更新

			for (int i = 0; i < dgPltFileList.Rows.Count; i++)
			{
				// An empty id, or an id not in the list, ends the whole sync and leaves the later
				// rows unread.
				clsAnalysisInfo cDg = null;
				//ファイルIdからArrAnalysisListのデータ指定
				string sId = dgPltFileList[1, i].Value.ToString();

				//IDが未指定の場合は処理終了
				if (sId.Length == 0)
					return;

				//IDからデータ取得
				for (int j = 0; j < m_arrAnalysisList.Count; j++)
				{
					if (sId.Equals(m_arrAnalysisList[j].sId))
					{
						cDg = m_arrAnalysisList[j];
						break;
					}
				}

				if (cDg == null)
					return;

				//bEnable を設定
				cDg.bEnable = (bool)dgPltFileList[0, i].Value;

				//dConcを設定
				double dVal = 0;
				// Column 7 holds the concentration, 5 the factor, 0 the enable check and 1 the id.
				// Text that does not parse leaves the old value.
				if (double.TryParse(dgPltFileList[7, i].Value.ToString(), out dVal))
				{
					cDg.cShowData.dConc = dVal;
				}

				//dFactorを設定
				dVal = 0;
				// Show data are recomputed only when the factor parses. A concentration change
				// alone does not recompute them.
				if (double.TryParse(dgPltFileList[5, i].Value.ToString(), out dVal))
				{
					cDg.cShowData.dFactor = dVal;
					//表示用、解析用データの更新
					UpdateAnaShowData(ref cDg);
				}

				// The entry is written back at grid row i, so grid rows must be in the same order
				// as m_arrAnalysisList.
				m_arrAnalysisList.RemoveAt(i);
				m_arrAnalysisList.Insert(i, cDg);
			}
		}
		// 表示用のArrAnalysisとファイルリストを同期
		private void SetArrAnalysisListToMem()
		{
			//ArrAnalysisListのデータをdgPltFileListに更新後、ArrAnalysisListをdgPltFileListの内容に合わせて更新
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				//一時データにコピー
				clsAnalysisInfo cAnaTmp = m_arrAnalysisList[i];

				//dgPltFileListを更新
				for (int j = 0; j < dgPltFileList.Rows.Count; j++)
				{
					//ファイルのIDから更新位置特定
					string sId = dgPltFileList[1, j].Value.ToString();
					//IDが未指定の場合は処理終了
					if (sId.Length == 0)
						return;

					if (sId.Equals(cAnaTmp.sId))
					{
						dgPltFileList[0, j].Value = cAnaTmp.bEnable;
						// Concentration and factor are written back with DigitConcFactor digits.
						dgPltFileList[7, j].Value = cAnaTmp.cShowData.dConc.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
						dgPltFileList[5, j].Value = cAnaTmp.cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
						break;
					}
				}

				//表示用、解析用データの更新
				UpdateAnaShowData(ref cAnaTmp);

				//ArrAnalysisListに戻す
				m_arrAnalysisList.RemoveAt(i);
				m_arrAnalysisList.Insert(i, cAnaTmp);
			}
		}
		// 解析用のArrAnalysisとファイルリストを同期
		private void SetConcArrGuiResultData()
		{
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				// I0 and its error are expressed per unit concentration. A concentration of 0
				// gives infinity.
				m_arrAnaGuiResult[i].Conc = m_arrAnalysisList[i].cShowData.dConc;

				if (clsCommonUtil.checkDoubleValueEnable(m_arrAnaGuiResult[i].I0))
					m_arrAnaGuiResult[i].I0PerC = m_arrAnaGuiResult[i].I0 / m_arrAnaGuiResult[i].Conc;

				if (clsCommonUtil.checkDoubleValueEnable(m_arrAnaGuiResult[i].DI0))
					m_arrAnaGuiResult[i].DI0PerC = m_arrAnaGuiResult[i].DI0 / m_arrAnaGuiResult[i].Conc;
			}
		}

		// ファイルのOpenで取得フィルタ
		private bool SelectFile(string filter, string path, bool multi, ref string[] retFiles)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			bool bRet = false;

			try
			{
				openFileDialog1.Filter = filter;
				openFileDialog1.Title = "select the file.";
				openFileDialog1.Multiselect = multi;
				if (path.Length > 0)
				{
					openFileDialog1.InitialDirectory = path;
				}
				openFileDialog1.CheckFileExists = true;
				openFileDialog1.CheckPathExists = true;

				// retFiles is left unchanged when the dialog is cancelled. Errors are shown rather
				// than thrown.
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					bRet = true;
					retFiles = openFileDialog1.FileNames;
				}
			}
			catch (Exception ex)
			{
				clsCommonUtil.showMsg(ex.Message, 0);
			}
			finally
			{
				if (openFileDialog1 != null)
				{
					openFileDialog1.Dispose();
					openFileDialog1 = null;
					GC.Collect();
				}
			}

			return bRet;
		}

		// フォルダ選択
		private bool SelectFolder(string title, string defDir, ref string retPath)
		{
			retPath = "";
			bool bRet = false;
			FolderBrowserDialog folder = new FolderBrowserDialog();

			folder.SelectedPath = defDir;
			folder.Description = title;
			folder.ShowNewFolderButton = true;

			//[フォルダの選択]ダイアログを表示する
			if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				retPath = folder.SelectedPath;
				bRet = true;
			}

			folder.Dispose();
			folder = null;
			GC.Collect();

			return bRet;
		}

		//Captureキャプチャ時の情報表示
		private System.Drawing.Bitmap CreatCaptureInfo()
		{
			// The caller owns the returned bitmap.
			System.Drawing.Bitmap bRetImg = null;

			//dgPltHideListのサイズをそのまま出力
			clsGuiUtil.BeginUpdate(dgPltHideList);
			// The hidden info grid is shown briefly so it can be drawn to a bitmap at its full
			// content size, then hidden again.
			dgPltHideList.Visible = true;
			dgPltHideList.Enabled = true;

			dgPltHideList_Set();
			clsGuiUtil.dgv_ClearSelection(dgPltHideList);

			int iWidth = 0, iHeight = 0;

			//幅
			for (int i = 0; i < dgPltHideList.Columns.Count; i++)
			{
				if (dgPltHideList.Columns[i].Visible)
				{
					iWidth += dgPltHideList.Columns[i].Width;
				}
			}

			//縦
			iHeight = dgPltHideList.ColumnHeadersHeight;
			for (int i = 0; i < dgPltHideList.Rows.Count; i++)
			{
				iHeight += dgPltHideList.Rows[i].Height;
			}

			iWidth += 3;
			iHeight += 2;

			dgPltHideList.Width = iWidth;
			dgPltHideList.Height = iHeight;

			bRetImg = new System.Drawing.Bitmap(iWidth, iHeight);
			dgPltHideList.DrawToBitmap(bRetImg, new System.Drawing.Rectangle(0, 0, iWidth, iHeight));

			dgPltHideList.Visible = false;
			dgPltHideList.Enabled = false;
			clsGuiUtil.EndUpdate(dgPltHideList);

			return bRetImg;
		}

		//Captureキャプチャ
		private bool CapturePlot(string sFile, bool bInfo, int iSpace, int width, int height, ref string retErr)
		{
			bool bRet = false;
			retErr = "";

			//キャプチャ時のチャートの書式変更あり

			Bitmap bmp = null;
			try
			{
				if (bInfo)
				{
					bmp = CreatCaptureInfo();
				}

				clsGuiUtil.BeginUpdate(chtMain);

				//チャートに対して、アンチエイリアスをかける
				chtMain.AntiAliasing = AntiAliasingStyles.All;
				// The chart is undocked and resized to the requested output size with 24-point
				// axis fonts. Size, fonts, docking and antialiasing are put back after saving.
				chtMain.Dock = DockStyle.None;

				int w = chtMain.Width;
				int h = chtMain.Height;

				chtMain.Width = width;
				chtMain.Height = height;

				// 出力サイズに合わせて、文字サイズを変更する
				Font fnt = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;

				chtMain.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Microsoft Sans Serif", 24, FontStyle.Regular);
				chtMain.ChartAreas[0].AxisY.LabelStyle.Font = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
				chtMain.ChartAreas[0].AxisX.TitleFont = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;
				chtMain.ChartAreas[0].AxisY.TitleFont = chtMain.ChartAreas[0].AxisX.LabelStyle.Font;

				//Captureキャプチャ
				try
				{
					_cOutput.SaveControlImage(chtMain, bmp, iSpace, sFile);
				}
				finally
				{
					// Chartを元に戻す
					chtMain.Width = w;
					chtMain.Height = h;

					chtMain.ChartAreas[0].AxisX.LabelStyle.Font = fnt;
					chtMain.ChartAreas[0].AxisY.LabelStyle.Font = fnt;
					chtMain.ChartAreas[0].AxisX.TitleFont = fnt;
					chtMain.ChartAreas[0].AxisY.TitleFont = fnt;

					chtMain.AntiAliasing = AntiAliasingStyles.None;
					chtMain.Dock = DockStyle.Fill;

					clsGuiUtil.EndUpdate(chtMain);
				}
				bRet = true;
			}
			catch (Exception ex)
			{
				bRet = false;
				retErr = ex.Message;
			}
			finally
			{
				// The info bitmap is disposed here after both success and failure.
				if (bmp != null)
				{
					bmp.Dispose();
					bmp = null;
					GC.Collect();
				}
			}

			return bRet;
		}

		//表示エリア中心座標、表示サイズ取得
		private void GetScaleShowArea(Point start, Point last, ref Point retPos, ref int retWidth, ref int retHeight)
		{
			retWidth = 0;
			retHeight = 0;

			int x = start.X;
			int y = start.Y;

			if (start.X > last.X)
				x = last.X;
			if (start.Y > last.Y)
				y = last.Y;

			// Returns the top-left corner and a positive size for any drag direction. Start
			// (50,80) and last (10,20) give (10,20), 40 wide and 60 high.
			retWidth = Math.Abs(last.X - start.X);
			retHeight = Math.Abs(last.Y - start.Y);
			retPos = new Point(x, y);
		}

		//プロット枠情報初期化
		private void ResetMsCapVal()
		{
			MS_CAP_1 = new PointF();
			MS_CAP_2 = new PointF();
		}

		//表示範囲のチェック
		//指数関数の値に制限する
		private bool CheckChartScale(double startX, double startY, double lastX, double lastY)
		{
			bool bRet = false;
			// While m_bChtZoomLimit is false, every range is refused.
			if (!m_bChtZoomLimit)
				return bRet;

			//指数関数の値で判定
			double dRngX = lastX - startX;
			double dRngY = lastY - startY;

			// Both spans must be positive and larger than 10^-6. A width of 2e-6 passes (log10 is
			// about -5.7), while 1e-6 is refused.
			if (dRngX > 0 && dRngY > 0)
			{
				double dTmpX = Math.Log10(dRngX);
				double dTmpY = Math.Log10(dRngY);
				// -6乗まで許容する
				if ((dTmpX > -6) && (dTmpY > -6))
					bRet = true;
			}

			return bRet;
		}

		//スケール調整枠パラメータ画面更新
		private void SetPnlMsCapParam()
		{
			double dX;
			double dY;
			double dX2;
			double dY2;

			dX = (double)PLT_SHOW_VAL_MIN.X;
			dY = (double)PLT_SHOW_VAL_MIN.Y;
			dX2 = (double)PLT_SHOW_VAL_MAX.X;
			dY2 = (double)PLT_SHOW_VAL_MAX.Y;

			lblScaleMinX.Text = dX.ToString();
			lblScaleMinY.Text = dY.ToString();
			lblScaleMaxX.Text = dX2.ToString();
			lblScaleMaxY.Text = dY2.ToString();
		}

		//スケール調整枠パラメータ画面更新
		private void SetPnlMsCapNowParam()
		{
			PointF ptStRng = new PointF();
			PointF ptLtRng = new PointF();
			string sErr = "";

			if (CheckScaleParamMsCap(ref ptStRng, ref ptLtRng, ref sErr))
			{
				lblScaleMinX.Text = ptStRng.X.ToString();
				lblScaleMinY.Text = ptStRng.Y.ToString();
				lblScaleMaxX.Text = ptLtRng.X.ToString();
				lblScaleMaxY.Text = ptLtRng.Y.ToString();

				this.Refresh();
			}
		}

		// プロットエリア座標のチェック
		public bool CheckPlotArea(Point location)
		{
			//xチェック
			if (location.X > PLT_AREA_PX_LT.X || location.X < PLT_AREA_PX_ST.X)
				return false;

			// Points on the edges count as inside.
			if (location.Y > PLT_AREA_PX_LT.Y || location.Y < PLT_AREA_PX_ST.Y)
				return false;

			return true;
		}

		//プロットズームリセット
		private void SetChartZoomReset()
		{
			clsGuiUtil.BeginUpdate(chtMain);
			//プロット表示用範囲初期化
			Set_PLT_SHOW_VAL(false, PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
			Set_PLT_SHOW_VAL(true, PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);
			SetScaleArea();

			PLOT_ZOOM = false;

			// The reset restores the full data range and turns the zoom limit back on.
			m_bChtZoomLimit = true;
			clsGuiUtil.EndUpdate(chtMain);
		}

		//ガニエ分析の実行可フラグチェック
		private bool CheckGuinierAnalysis(ref string retErr)
		{
			//逐次現在の実行可否状態をチェック
			bool bRet = true;

			retErr = "";

			if (m_iFileListSelectIndex == -1) {
				retErr = "Please select the dat file.";
				bRet = false;
			}

			return bRet;
		}

		//スケール調整画面で拡大エリアをセット
		private bool CheckScaleParamMsCap(ref PointF retSt, ref PointF retLt, ref string retErr)
		{
			retErr = "";

			//取得範囲を設定
			double dX1 = MS_CAP_1.X;
			double dY1 = MS_CAP_1.Y;
			double dX2 = MS_CAP_2.X;
			double dY2 = MS_CAP_2.Y;

			// The corners are ordered so that a drag in any direction gives min and max. A zero
			// width or height returns false with no message.
			if (MS_CAP_1.X > MS_CAP_2.X)
			{
				//右から左へドラッグ
				dX1 = MS_CAP_2.X;
				dX2 = MS_CAP_1.X;
			}
			else if (MS_CAP_1.X == MS_CAP_2.X)
			{
				//範囲なし
				return false;
			}

			if (MS_CAP_1.Y > MS_CAP_2.Y)
			{
				//逆方向へドラッグ
				dY1 = MS_CAP_2.Y;
				dY2 = MS_CAP_1.Y;
			}
			else if (MS_CAP_1.Y == MS_CAP_2.Y)
			{
				//範囲なし
				return false;
			}

			//チェック用
			if (!CheckChartScale(dX1, dY1, dX2, dY2))
			{
				retErr = "Was over the size that can be displayed.";
				return false;
			}

			//取得範囲
			retSt = new PointF((float)dX1, (float)dY1);
			retLt = new PointF((float)dX2, (float)dY2);

			return true;
		}

		// dgAnaFileListの表示中の全てのファイルの選択状態変更
		private void SetdgAnaFileListAllChecked(bool bChecked)
		{
			if (m_arrAnalysisList.Count == 0) return;
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				m_arrAnalysisList[i].bEnable = bChecked;
			}

			dgPltFileList_Set();

			pnlAction_Show(true, 0);

			clsGuiUtil.BeginUpdate(chtMain);

			DrawPlot();
			SetScaleArea();

			clsGuiUtil.EndUpdate(chtMain);

			pnlAction_Show(false, 0);
			this.Refresh();
		}

		//Concをもとに解析用補正値を設定
		private void SetFactorToConc()
		{
			for (int i = 0; i < m_arrAnalysisList.Count; i++)
			{
				double dVal = 0;
				// The factor is the reciprocal of the concentration, so conc 2.5 gives 0.4. A
				// concentration of 0 gives infinity.
				dVal = 1 / m_arrAnalysisList[i].cShowData.dConc;

				m_arrAnalysisList[i].cShowData.dFactor = dVal;
				dgPltFileList[5, i].Value = dVal.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
			}

			UpdateFactor();
		}

		//スケール調整範囲のIq平均値から補正値を設定
		private bool SetFactorToScale(ref string retErr)
		{
			retErr = "";
			bool bRet = false;

			string sErr = "";
			int idxStd = GetStdIdxToDgPltFileList();

			string sStyle = "";
			if (idxStd >= 0 && idxStd < m_arrAnalysisList.Count)
			{
				//調整方法の取得
				//Max:ピーク、range:スケール調整範囲の平均

				sStyle = "Scale: ";
				// iSclFitMode 0 fits the peak and 1 fits the range average. Any other value leaves
				// bRet false with only the generic message.
				if (m_cSettingInfo.iSclFitMode == 0)
				{
					sStyle += "peak fit";
				}
				else if (m_cSettingInfo.iSclFitMode == 1)
				{
					sStyle += "range fit";
				}

				if (m_cSettingInfo.iSclFitMode == 0)
				{
					bRet = SetFactorToPeakVal(idxStd, m_cSettingInfo.cSclRange, ref sErr);
				}
				else if (m_cSettingInfo.iSclFitMode == 1)
				{
					bRet = SetFactorToRange(idxStd, m_cSettingInfo.cSclRange, ref sErr);
				}

				if (bRet)
				{
					UpdateFactor();
				}
			}
			else if (idxStd < 0)
			{
				sErr = "- The standard plot is not set.";
			}
			else if (idxStd >= m_arrAnalysisList.Count)
			{
				sErr = "- The standard plot is invalid.";
			}

			if (!bRet)
			{
				retErr = "Cannot get the reference value.\r\n";
				if (sErr.Length > 0) retErr += sErr;
			}
			return bRet;
		}
	}
}
