/*
 * Keeps the four measurement categories Dark, Air, Cell and Background, each as a
 * clsCategoryDataInfo, together with the loaded counter file list and a cloned facility setting,
 * and turns their channel averages into transmittance figures. The expected order is SetFacility,
 * then SetCounterFileInfo, which numbers and loads the counter files and then refreshes each
 * category through SetChCount. SetChCount reads the Dark average, so Dark is refreshed before the
 * others. GetTransmittance and GetOutputCategoryResult subtract Dark channel values and divide the
 * second column by the first. SetCategoryDataInfo stores copies, so objects fetched earlier stop
 * tracking later changes.
 */
namespace NorleTor
{
    using System;
    using System.IO;

    using clsImgAggrPrj;

    public class clsCategoryDataAll : ICloneable
    {
        //
        // 定数フィールド.
        //
        private const string DEF_STR = "---";

        //
        // ワークフィールド.
        //
        private clsCounterFiles m_cCounterFiles;
        /// <summary>
        /// Cleared at the start of SetCounterFileInfo and filled from failed loads there;
        /// SetChCount overwrites it when a category has neither a counter file nor an average.
        /// </summary>
        private string m_sErrMsg        = "";
        /// <summary>
        /// The category whose ratio is the denominator in GetTransmittance; it stays Air until
        /// SetTransmittanceStandardCategory changes it.
        /// </summary>
        private emFileCategory m_emTransmittanceStandardCatagory = emFileCategory.Air;

        //
        // プロパティフィールド.
        //
        private clsCategoryDataInfo _cDark;
        private clsCategoryDataInfo _cAir;
        private clsCategoryDataInfo _cCell;
        private clsCategoryDataInfo _cBack;

        //
        // 取得：日時.
        //
        public String Date { get; set; }

        //
        // プロパティ.
        //
        private clsImgAggrPrj.clsFacility m_cFacility;

        //
        // 取得：エラーメッセージ.
        //
        public string ErrMsg
        {
            // Holds only the most recent message; nothing here clears it apart from the reset in
            // SetCounterFileInfo.
            get { return this.m_sErrMsg; }
        }
        //
        // 取得：Darkデータ情報.
        //
        public clsCategoryDataInfo DarkData 
        { 
            get
            {
                clsCategoryDataInfo cDataInfo = null;
                if (this._cDark != null) cDataInfo = this._cDark;
                // Returns the stored object itself, not a copy, so changes made through it reach
                // this instance until a SetCategoryDataInfo call replaces the field.
                return cDataInfo;
            }
        }
        //
        // 取得：Airデータ情報.
        //
        public clsCategoryDataInfo AirData 
        { 
            get
            {
                clsCategoryDataInfo cDataInfo = null;
                if (this._cAir != null) cDataInfo = this._cAir;
                return cDataInfo;
            }
        }
        //
        // 取得：Cellデータ情報.
        //
        public clsCategoryDataInfo CellData 
        { 
            get
            {
                clsCategoryDataInfo cDataInfo = null;
                if (this._cCell != null) cDataInfo = this._cCell;
                return cDataInfo;
            }
        }
        //
        // 取得：Backgroundデータ情報.
        //
        public clsCategoryDataInfo BackgroundData 
        { 
            get
            {
                clsCategoryDataInfo cDataInfo = null;
                if (this._cBack != null) cDataInfo = this._cBack;
                return cDataInfo;
            }
        }

        //
        // コンストラクタ.
        //
        public clsCategoryDataAll() 
        {
            // The constructor and InitCategoryDataAll create all four categories, so the category
            // getters return an object unless a field is later replaced.
            this._cDark  = new clsCategoryDataInfo(emFileCategory.Dark);
            this._cAir   = new clsCategoryDataInfo(emFileCategory.Air);
            this._cCell  = new clsCategoryDataInfo(emFileCategory.Cell);
            this._cBack  = new clsCategoryDataInfo(emFileCategory.Background);

            // Date is only stored here and copied by Clone; no method in this class reads it.
            this.Date    = "";
        }

        //
        // ファイナライズ.
        //
        ~clsCategoryDataAll() 
        {
            this.m_cCounterFiles = null;
            this.m_cFacility = null;
            this._cDark = null;
            this._cAir = null;
            this._cCell = null;
            this._cBack = null;
            GC.Collect();
        }

        //
        // クローン.
        //
        public clsCategoryDataAll Clone()
        {
            // The new instance starts with four empty categories, which are then replaced below by
            // copies of this instance's categories.
            clsCategoryDataAll cData = new clsCategoryDataAll();
            cData.m_emTransmittanceStandardCatagory = this.m_emTransmittanceStandardCatagory;
            // The facility reference is shared between the original and the clone, unlike the
            // counter files, which are cloned.
            cData.m_cFacility = this.m_cFacility;
            if (this.m_cCounterFiles != null) cData.m_cCounterFiles = this.m_cCounterFiles.Clone();
            cData.Date = this.Date;
            // The copy constructor copies the file lists and the per-file channel map, but the
            // clsCounterCh objects inside stay shared with this instance.
            if ( this._cDark != null )  cData._cDark = new clsCategoryDataInfo(this._cDark); 
            if ( this._cAir != null )   cData._cAir = new clsCategoryDataInfo(this._cAir); 
            if ( this._cCell != null )  cData._cCell = new clsCategoryDataInfo(this._cCell); 
            if ( this._cBack != null )  cData._cBack = new clsCategoryDataInfo(this._cBack); 

            return cData;
        }

        /// <summary>
        /// このインスタンスのコピーである新しいオブジェクトを作成します。
        /// </summary>
        /// <returns>このインスタンスのコピー</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        //
        // Transmittance計算用の区分をセットする.
        //
        public void SetTransmittanceStandardCategory(emFileCategory emCat) 
        {
            // Changing this only affects later GetTransmittance calls; no stored result is
            // recomputed.
            this.m_emTransmittanceStandardCatagory = emCat;
        }
        //
        // CounterFileInfo取得.
        //   カウンタファイル情報リストから、検索のキーで条件一致する情報を返す.
        //
        public clsCounterFileInfo GetCounterFileInfo(string sSearch, emCounterFileSearch emSearch)
        {
            //
            // カウンタファイル情報リストから、対象の情報を取得する.
            //
            clsCounterFileInfo cCFInfo = null;
            // Returns null both when SetCounterFileInfo has not run and when it loaded no files,
            // so callers cannot tell these cases apart.
            if ( this.m_cCounterFiles != null && this.m_cCounterFiles.Count > 0 )
            {
                cCFInfo = this.m_cCounterFiles.GetCounterFileInfo(sSearch, emSearch);
            }
            
            return cCFInfo;
        }

        //
        // indexの異なるtransmittanceを出力する.
        //   transmittanceは、顧客の要望でIndex0/Index1の２種類出力する.
        //
        public double GetTransmittance(clsCategoryDataInfo cCat, int iCol0Index, int iCol1Index) 
        {
            // -1 is the result whenever Dark has no channel average or either ratio is rejected by
            // clsCommonUtil.checkDoubleValueEnable.
            double  dResult = -1;

            //
            // 比計算を行う対象区分のデータを取得する.
            //   対象データがない場合は終了.
            //
            clsCategoryDataInfo cTransmittanceStd = GetCategoryDataInfo(this.m_emTransmittanceStandardCatagory);

            //
            // Darkデータが登録済みかどうかを確認する.
            //
            clsCategoryDataInfo cDarkData = GetCategoryDataInfo(emFileCategory.Dark);
            //
            // Dark region数値を平均以外
            // 
            if ( cDarkData != null && cDarkData.ChAve != null )
            {
                //
                // Darkデータが登録済みなので、処理を実施する.
                //
                clsCounterCh cDarkChInfo = cDarkData.ChAve;
                double  dTransmittanceStdAve = 0;
                double  dTargetAve = 0;
                double  dBunbo = 0;
                clsCounterCh cTargetChInfo = null;

                double  dI0data = 0.0F;
                double  dI1data = 0.0F;
                double  dI0darkdata = 0.0F;
                double  dI1darkdata = 0.0F;

                //
                // 比結果平均を取得する.
                //   計算方法: Σ( (ターゲットファイルN_Ch0-DarkCounter_Ch0) / (ターゲットファイルN_Ch1-DarkCounter_Ch1) ) / ターゲットファイル数.
                //
                if ( cTransmittanceStd != null )
                {
                    //
                    // 比F値を求める.
                    //   0除算エラーの無いようにfor文を回す.
                    //
                    dTransmittanceStdAve = 0;
                    // Averages (I1 - DarkI1) / (I0 - DarkI0) over the standard category's files,
                    // where I0 is column iCol0Index and I1 is iCol1Index; files with no channel
                    // values add nothing yet still count in the divisor. Example with Dark 10/5:
                    // files 110/55 and 60/30 give 50/100 = 0.5 and 25/50 = 0.5, so the standard
                    // average is 0.5.
                    for( int iROICount=0; iROICount < cTransmittanceStd.FileCount; iROICount++) 
                    {
                        //
                        // ターゲットデータのカウンタファイルを読み込む.
                        //
                        cTargetChInfo = cTransmittanceStd.GetChInfo( cTransmittanceStd.Files[iROICount] );

                        //
                        // 計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)) / ファイル数(データ数).
                        //   ターゲットファイル内にカウンタ値がない場合は、ターゲットカテゴリAVE情報を使用して計算する.
                        //
                        if ( cTargetChInfo != null && cTargetChInfo.ChCount > 0 )
                        {
                            dI0data = cTargetChInfo.GetCh(iCol0Index).dCh;  
                            dI0darkdata = cDarkChInfo.GetCh(iCol0Index).dCh;  
                            dBunbo = dI0data - dI0darkdata;
                            dI1data = cTargetChInfo.GetCh(iCol1Index).dCh;  
                            dI1darkdata = cDarkChInfo.GetCh(iCol1Index).dCh;  
                            dTargetAve += (dI1data - dI1darkdata) / dBunbo;
                        }
                    }
                    // With no standard files FileCount is zero, so this is 0/0, which is NaN for
                    // doubles rather than an exception.
                    dTransmittanceStdAve = dTargetAve / cTransmittanceStd.FileCount;
                }

                //
                // 出力対象データの結果を取得する.
                //   計算方法: Σ( (ターゲットファイルN_Ch0-DarkCounter_Ch0) / (ターゲットファイルN_Ch1-DarkCounter_Ch1) ) / ターゲットファイル数.
                //
                double  dTargetTransmittance = 0;
                // A null cCat leaves the target ratio at 0, and 0 divided by the standard average
                // is still returned when both values pass the check.
                if ( cCat != null )
                {
                    //
                    // 比F値を求める.
                    //
                    if (cCat.ChAve != null)
                    {
                        //
                        // 平均値が登録されていれば、平均値で比a値を計算する.
                        //   計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)).
                        //
                        dI0data = cCat.ChAve.GetCh(iCol0Index).dCh; 
                        dI0darkdata = cDarkChInfo.GetCh(iCol0Index).dCh;  
                        dBunbo = dI0data - dI0darkdata;
                        dI1data = cCat.ChAve.GetCh(iCol1Index).dCh;  
                        dI1darkdata = cDarkChInfo.GetCh(iCol1Index).dCh;  
                        // Example: Cell average 210/45 with Dark 10/5 gives 40/200 = 0.2; divided
                        // by a standard average of 0.5, the result is 0.4.
                        dTargetTransmittance = (dI1data - dI1darkdata) / dBunbo;
                    }
                    else
                    {
                        //
                        // 平均値が登録されていない場合は、平均a値を算出して計算する.
                        //   計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)) / ファイル数(データ数).
                        //   ターゲットファイル内にカウンタ値がない場合は、ターゲットカテゴリAVE情報を使用して計算する.
                        //
                        dTargetAve = 0;
                        for( int iROICount=0; iROICount < cCat.FileCount; iROICount++) 
                        {
                            //
                            // ターゲットデータのカウンタファイルを読み込む.
                            //
                            cTargetChInfo = cCat.GetChInfo( cCat.Files[iROICount] );

                            //
                            // 計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)) / ファイル数(データ数).
                            //
                            if (cTargetChInfo.ChCount > 0)
                            {
                                dI0data = cTargetChInfo.GetCh(iCol0Index).dCh;  
                                dI0darkdata = cDarkChInfo.GetCh(iCol0Index).dCh;  
                                dBunbo = dI0data - dI0darkdata;
                                dI1data = cTargetChInfo.GetCh(iCol1Index).dCh;  
                                dI1darkdata = cDarkChInfo.GetCh(iCol1Index).dCh;  
                                dTargetAve += (dI1data - dI1darkdata) / dBunbo;
                            }
                        }
                        dTargetTransmittance = dTargetAve / cCat.FileCount;
                    }
                }

                //
                // 結果の比率を計算.
                //
                if (clsCommonUtil.checkDoubleValueEnable(dTargetTransmittance) && 
                    clsCommonUtil.checkDoubleValueEnable(dTransmittanceStdAve))
                {
                    // The result is the target ratio relative to the standard ratio, so the
                    // standard category measured against itself gives 1.
                    dResult = dTargetTransmittance / dTransmittanceStdAve;
                }
            }

            return dResult;
        }

        //
        // indexの異なるtransmittanceを出力する.
        //   transmittanceは、顧客の要望でIndex0/Index1の２種類出力する.
        //
        public double GetTransmittance(emFileCategory emCat, int iCol0Index, int iCol1Index)
        {
            double  dTransmittance0 = -1;

            //
            // 対象データの取得.
            //   対象データがない場合は終了.
            //
            if ( emCat.Equals(emFileCategory.Air) ||emCat.Equals(emFileCategory.Cell) ||emCat.Equals(emFileCategory.Background) )
            {
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);
                dTransmittance0 = GetTransmittance(cCategoryInfo, iCol0Index, iCol1Index);
            }
            
            return dTransmittance0;
        }

        //
        // カウンタデータを初期化
        //   Scanning FolderボタンでDirログ読み込むと、カウンタ情報の表示がクリアされるため.
        //
        public void ClearCounterDataItem()
        {
            // Only the counter number and channel values are cleared; the counter file path and
            // the image file lists stay, so SetChCount can rebuild the values later.
            if (this._cDark != null)
            {
                this._cDark.CounterNo = "";
                this._cDark.InitChInfo();
            }
            if (this._cAir != null)
            {
                this._cAir.CounterNo = "";
                this._cAir.InitChInfo();
            }
            if (this._cCell != null)
            {
                this._cCell.CounterNo = "";
                this._cCell.InitChInfo();
            }
            if (this._cBack != null)
            {
                this._cBack.CounterNo = "";
                this._cBack.InitChInfo();
            }
        }

        //
        // 設定情報をセットする.
        //
        public void SetFacility(clsFacility cFacility)
        {
            if (cFacility != null )
            {
                // A clone is kept, so later edits to the caller's facility object do not change
                // the columns used here; a null argument leaves the previous facility in place.
                this.m_cFacility = cFacility.Clone();
            }
        }

        //
        // 設定情報をチェックする.
        //
        public bool CheckFacility()
        {
            bool    ret = true;

            if ( null == this.m_cFacility )
            {
                ret = false;
            }

            return ret;
        }

        //
        // カウンタファイル（全数）登録.
        //
        public bool SetCounterFileInfo(string[] arrFile)
        {
            // Without a facility nothing is loaded and the existing counter file list and error
            // message stay untouched.
            if ( null == this.m_cFacility )
            {
                return false;
            }

            bool bResult = true;

            //
            // カウンタファイル情報リスト生成.
            //
            this.m_cCounterFiles = new clsCounterFiles();

            //
            // カウンタファイル取り込み.
            //
            this.m_sErrMsg = "";
            for ( int i = 0; i < arrFile.Length; i++ )
            {
                //
                // カウンタファイル情報をセットする.
                //
                clsCounterFileInfo  cInfoCounter = new clsCounterFileInfo();
                // The number is the 1-based position padded to two digits: the first file is "01"
                // and the twelfth is "12"; from the hundredth it grows to three digits.
                cInfoCounter.No = String.Format("{0:00}", i + 1);
                cInfoCounter.FileName = arrFile[ i ];

                //
                // 設定情報の値で検索し、avg SPECTROが入っているcolのカウンタを取得する.
                //
                if ( !cInfoCounter.LoadFile(this.m_cFacility) )
                {
                    //
                    // 取り込みが失敗した場合は失敗を返します.
                    //  リストが途中途中取れていてもエラーにします.
                    //
                    if ( this.m_sErrMsg.Length > 0 ) this.m_sErrMsg += "\r\n";
                    this.m_sErrMsg += cInfoCounter.ErrMsg + " " + cInfoCounter.ErrStackTrace;

                    bResult = false;
                    // Files loaded before the failure stay in the list and
                    // SetCategoryItemCounterInfo below still runs, so categories are refreshed
                    // against a partial list while false is returned.
                    break;
                }

                m_cCounterFiles.AddCounterFileInfo( cInfoCounter );
            }

            //
            // カテゴリアイテムにカウンタ情報を追加する.
            //
            SetCategoryItemCounterInfo();

            //
            // 登録した情報を返す.
            //
            return bResult;
        }

        //
        // カテゴリアイテムにカウンタ情報を追加する.
        //
        private void SetCategoryItemCounterInfo()
        {
            // Each category is looked up by its stored counter file path and gets the new number
            // of that file, or an empty number when the path is not in the list.
            clsCounterFileInfo  cCounter = null;

            //
            // カテゴリ区分ごとにデータを取出す.
            //
            if (this._cDark != null)
            {
                //
                // カウンタフォルダから、カテゴリDarkに登録されているカウンタファイルを取り出す.
                //
                this._cDark.ClearNoFile();
                // Dark is handled first because SetChCount on the other categories reads Dark's
                // average as the background to subtract.
                cCounter = this.GetCounterFileInfo(this._cDark.CounterFile, emCounterFileSearch.emFilePath);
                if ( cCounter != null )
                {
                    _cDark.CounterNo = cCounter.No;
                }
                else 
                {
                    this._cDark.CounterNo = "";
                }

                //
                // 取り出したカウンタファイルと、カテゴリDarkに登録したROIファイルを比較し
                // 存在しないROI、形式の異なるROIをとり除く.
                //
                if ( this._cDark.FileCount > 0 )
                {
                    // SetChCount works on a copy and may also store a copy through
                    // SetCategoryDataInfo; assigning its return value here makes the returned copy
                    // the one that is kept.
                    this._cDark = SetChCount(this._cDark);
                }
            }

            //
            // [Air] region番号と、登録情報を元にする名称、colの紐付け.
            //
            if (this._cAir != null)
            {
                this._cAir.ClearNoFile();
                cCounter = this.GetCounterFileInfo(this._cAir.CounterFile, emCounterFileSearch.emFilePath);
                if ( cCounter != null )
                {
                    this._cAir.CounterNo = cCounter.No;
                }
                else
                {
                    this._cAir.CounterNo = "";
                }

                //
                // 取り出したカウンタファイルと、カテゴリAirに登録したROIファイルを比較し
                // 存在しないROI、形式の異なるROIをとり除く.
                //
                if ( this._cAir.FileCount > 0 )
                {
                    this._cAir = SetChCount(this._cAir);
                }
            }

            //
            // [Cell] region番号と、登録情報を元にする名称、colの紐付け.
            //
            if (this._cCell != null)
            {
                this._cCell.ClearNoFile();
                cCounter = this.GetCounterFileInfo(this._cCell.CounterFile, emCounterFileSearch.emFilePath);
                if ( cCounter != null )
                {
                    this._cCell.CounterNo = cCounter.No;
                }
                else
                {
                    this._cCell.CounterNo = "";
                }

                //
                // 取り出したカウンタファイルと、カテゴリCellに登録したROIファイルを比較し
                // 存在しないROI、形式の異なるROIをとり除く.
                //
                if ( this._cCell.FileCount > 0 )
                {
                    this._cCell = SetChCount(this._cCell);
                }
            }

            //
            // [Background] region番号と、登録情報を元にする名称、colの紐付け.
            //
            if (this._cBack != null)
            {
                this._cBack.ClearNoFile();
                cCounter = this.GetCounterFileInfo(this._cBack.CounterFile, emCounterFileSearch.emFilePath);
                if ( cCounter != null )
                {
                    this._cBack.CounterNo = cCounter.No;
                }
                else
                {
                    this._cBack.CounterNo = "";
                }

                //
                // 取り出したカウンタファイルと、カテゴリBackgroundに登録したROIファイルを比較し
                // 存在しないROI、形式の異なるROIをとり除く.
                //
                if ( this._cBack.FileCount > 0 )
                {
                    this._cBack = SetChCount(this._cBack);
                }
            }
        }

        //
        // 設定情報と一致したカウンタ名のcol Indexを取得する.
        //
        public int GetIndexToFacilityColName(string sName)
        {
            int iIndex = -1;

            if ( null != this.m_cFacility )
            {
                // Returns -1 when no facility is set; otherwise the facility's own lookup decides
                // the index.
                iIndex = this.m_cFacility.indexOfCounterFileToName(sName);
            }

            return iIndex;
        }

        //
        // 読み込んだファイルリストの内容を設定情報にセットする.
        //
        public void SetAllDataToConfig(clsCategoryItem[] arrCategory)
        {
            // Each category item from the configuration is matched by its Type name; a matching
            // counter number copies that counter's number and path, and the file list is always
            // replaced. Example: an item with Type "Air" and CounterNo "02" picks the second file
            // passed to SetCounterFileInfo.
            clsCounterFileInfo  cInfoCounter = null;

            //
            // Dark
            //
            clsCategoryItem cCategoryDark = this.GetCategoryItem(emFileCategory.Dark, arrCategory);
            if (cCategoryDark != null)
            {
                this._cDark.Category = emFileCategory.Dark;
                cInfoCounter = GetCounterFileInfo(cCategoryDark.CounterNo, emCounterFileSearch.emFileNo);
                // When the number is not found, the category keeps whatever counter number and
                // path it had before.
                if ( cInfoCounter != null )
                {
                    this._cDark.CounterNo = cInfoCounter.No;
                    this._cDark.CounterFile = cInfoCounter.FileName;
                }
                // The category object is changed in place here, so references obtained earlier
                // through AirData and the like see these changes.
                this._cDark.SetFile(cCategoryDark.File.ToArray());
            }

            //
            // Air
            //
            clsCategoryItem cCategoryAir = this.GetCategoryItem(emFileCategory.Air, arrCategory);
            if (cCategoryAir != null)
            {
                this._cAir.Category = emFileCategory.Air;
                cInfoCounter = GetCounterFileInfo(cCategoryAir.CounterNo, emCounterFileSearch.emFileNo);
                if ( cInfoCounter != null )
                {
                    this._cAir.CounterNo = cInfoCounter.No;
                    this._cAir.CounterFile = cInfoCounter.FileName;
                }
                this._cAir.SetFile(cCategoryAir.File.ToArray());
            }
        
            //
            // Cell
            //
            clsCategoryItem cCategoryCell = this.GetCategoryItem(emFileCategory.Cell, arrCategory);
            if (cCategoryCell != null)
            {
                this._cCell.Category = emFileCategory.Cell;
                cInfoCounter = GetCounterFileInfo(cCategoryCell.CounterNo, emCounterFileSearch.emFileNo);
                if ( cInfoCounter != null )
                {
                    this._cCell.CounterNo = cInfoCounter.No;
                    this._cCell.CounterFile = cInfoCounter.FileName;
                }
                this._cCell.SetFile(cCategoryCell.File.ToArray());
            }
        
            //
            // Background
            //
            clsCategoryItem cCategoryBackground = this.GetCategoryItem(emFileCategory.Background, arrCategory);
            if (cCategoryBackground != null)
            {
                this._cBack.Category = emFileCategory.Background;
                cInfoCounter = GetCounterFileInfo(cCategoryBackground.CounterNo, emCounterFileSearch.emFileNo);
                if ( cInfoCounter != null )
                {
                    this._cBack.CounterNo = cInfoCounter.No;
                    this._cBack.CounterFile = cInfoCounter.FileName;
                }
                this._cBack.SetFile(cCategoryBackground.File.ToArray());
            }
        }

        //
        // カテゴリ情報を取得する.
        //
        private clsCategoryItem GetCategoryItem(emFileCategory emCat, clsCategoryItem[] arrCategory)
        {
            clsCategoryItem cCateItem = null;

            // The first item whose Type string equals the enum name exactly wins; later duplicates
            // are ignored and null comes back when none match.
            for ( int i = 0; i < arrCategory.Length; i++ )
            {
                if ( emCat.ToString().Equals( arrCategory[i].Type) )
                {
                    cCateItem = arrCategory[i];
                    break;
                }
            }

            return cCateItem;
        }

        //
        // カテゴリ情報リストからSample情報を取得する.
        //
        private clsImgAggrPrj.clsCategoryItem[] GetCategoryItemSample(clsImgAggrPrj.clsCategoryItem[] arrCategory)
        {
            System.Collections.Generic.List<clsImgAggrPrj.clsCategoryItem> lCotegory = new System.Collections.Generic.List<clsImgAggrPrj.clsCategoryItem>();

            for (int i=0; i<arrCategory.Length; i++)
            {
                if (arrCategory[i].Type.Equals(emFileCategory.Sample))
                {
                    lCotegory.Add(arrCategory[i]);
                }
            }

            return lCotegory.ToArray();
        }
        //
        // カウンタファイル情報が取り込まれているかどうか.
        //
        private bool CheckCounterFile(string[] arrCounterAll, ref string retErr)
        {
            // Collects per-category results from the overload below into two lists and builds one
            // message from them. Example: Dark with an empty counter entry and Air with "5"
            // against three counter files both give 1, producing "- Please entry the counter
            // file.[Dark, Air]" followed by a line break.
            bool    bResult = true;
            retErr = "";

            System.Collections.Generic.List<string> lNone = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> lErr = new System.Collections.Generic.List<string>();
            string sTitle = "";
            int iResult = 0;

            //
            // Darkデータ有有無
            //
            if (this._cDark != null)
            {
                // With bOmit set, Background appears as "BG" in the message.
                sTitle = this.GetCategoryStr(this._cDark.Category, false, true);
                iResult = this.CheckCounterFile(this._cDark, arrCounterAll);
                if (iResult > 0)
                {
                    bResult = false;
                    if ( iResult == 1 ) { lNone.Add(sTitle);}
                    else if ( iResult == 2 ) { lErr.Add(sTitle);}
                }
            }

            //
            // Airデータ有有無
            //
            if (this._cAir != null)
            {
                sTitle = this.GetCategoryStr(this._cAir.Category, false, true);
                iResult = this.CheckCounterFile(this._cAir, arrCounterAll);
                if (iResult > 0)
                {
                    bResult = false;
                    if ( iResult == 1 ) { lNone.Add(sTitle);}
                    else if ( iResult == 2 ) { lErr.Add(sTitle);}
                }
            }

            //
            // Cellデータ有有無
            //
            if (this._cCell != null)
            {
                sTitle = this.GetCategoryStr(this._cCell.Category, false, true);
                iResult = this.CheckCounterFile(this._cCell, arrCounterAll);
                if (iResult > 0)
                {
                    bResult = false;
                    if ( iResult == 1 ) { lNone.Add(sTitle);}
                    else if ( iResult == 2 ) { lErr.Add(sTitle);}
                }
            }

            //
            // Backgroundデータ有有無
            //
            if (this._cBack != null)
            {
                sTitle = this.GetCategoryStr(this._cBack.Category, false, true);
                iResult = this.CheckCounterFile(this._cBack, arrCounterAll);
                if (iResult > 0)
                {
                    bResult = false;
                    if ( iResult == 1 ) { lNone.Add(sTitle);}
                    else if ( iResult == 2 ) { lErr.Add(sTitle);}
                }
            }

            // Both messages may be present at once; each ends with a line break and is skipped
            // when its list is empty.
            if ( !bResult )
            {
                string sJoin = "";
                if ( lNone.Count > 0 ) 
                {
                    sJoin = "- Please entry the counter file.[";
                    for (int i=0; i<lNone.Count; i++)
                    {
                        if (i > 0)sJoin += ", ";
                        sJoin += lNone[i];
                    }
                    sJoin += "]\r\n";
                }
                retErr += sJoin;
                sJoin = "";

                if ( lErr.Count > 0 ) 
                {
                    sJoin = "- The counter file does not exist.[";
                    for (int i=0; i<lErr.Count; i++)
                    {
                        if (i > 0)sJoin += ", ";
                        sJoin += lErr[i];
                    }
                    sJoin += "]\r\n";
                }
                retErr += sJoin;
            }

            return bResult;
        }

        //
        // カウンタファイルのチェック.
        //
        private int CheckCounterFile(clsCategoryDataInfo cCat, string[] arrCounterAll)
        {
            int     iCheck = 0;
            
            string sFile = "";
            int iFileNo = -1;
            // The counter entry is read as a 1-based number into arrCounterAll: "3" selects index
            // 2, while "", "abc", "0" or a number above the array length give 1, and an existing
            // number whose file is missing gives 2; 0 means the entry is usable.
            sFile = cCat.CounterFile;
            if ( sFile.Length == 0 ) 
            {
                //
                // 未入力.
                //
                iCheck = 1;
            }
            else if ( !Int32.TryParse(sFile, out iFileNo) )
            {
                iCheck = 1;
            }
            else
            {
                iFileNo -= 1;
                if ( iFileNo < 0 || iFileNo >= arrCounterAll.Length )
                {
                    //
                    // 入力データがカウンタ数指定よりも大きい番号なのでエラー.
                    //   => カウンタフォルダの番号と入力された番号不一致のため.
                    //
                    iCheck = 1;
                }
                else
                {
                    //
                    // 全カウンタデータリストからファイルパスを取得.
                    //
                    sFile = arrCounterAll[iFileNo];
                    if ( !clsCommonUtil.chkFileExists(sFile) )
                    {
                        //
                        // 存在しない.
                        //
                        iCheck = 2;
                    }
                }
            }

            return iCheck;
        }

        //
        // 出力用カテゴリデータ取得.
        //
        public stCategoryOutputResult GetOutputCategoryResult(clsCategoryDataInfo cCat, int iCol0Index, int iCol1Index)
        {
            stCategoryOutputResult  cRetOut = new stCategoryOutputResult();
            // The category type is copied first so the result names its category even when no
            // values can be computed.
            cRetOut.emCat = cCat.Category;

            double  dDarkI0Ave   = 0;
            double  dDarkI1Ave   = 0;

            // Dark is the baseline, so it is reported with 0 subtracted. Every other category
            // subtracts the Dark channel average when one exists.
            if ( !cCat.Category.Equals(emFileCategory.Dark) )
            {
                clsCategoryDataInfo dataDark = GetCategoryDataInfo(emFileCategory.Dark);
                // The Dark average is read from the current Dark category; without one nothing is
                // subtracted, so the averages below are raw counts.
                if ( dataDark.ChAve != null )
                {
                    dDarkI0Ave = dataDark.ChAve.GetCh(iCol0Index).dCh;  
                    dDarkI1Ave = dataDark.ChAve.GetCh(iCol1Index).dCh;  
                }
            }
                
            double  dAveTransmittance   = 0;
            double  dAveI0   = 0;
            double  dAveI1   = 0;
            double  dI0      = 0;
            double  dI1      = 0;
            clsCounterCh cTargetChInfo = null;


            //
            // Out用ファイルリストを取得.   無い場合は空のリスト設定.
            //
            if ( cCat.Files != null )
            {
                cRetOut.arrFiles = new String[cCat.Files.Length];
                // Copied into a new array so the result does not change when the category's file
                // list is later replaced.
                cCat.Files.CopyTo(cRetOut.arrFiles, 0);
            }
                    
            //
            // Out用Countファイル文字列.   無い場合は空文字設定.
            //
            cRetOut.sCounterFile = cCat.CounterFile;

            //
            // 有効なData数から、I0と、I1の平均を求めてDark領域の値を引いて平均を求める.
            //   Transmittance ：　（（(ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE))）の平均
            //
            if ( cCat.ChAve != null )
            {
                //
                // 平均値が登録されていれば、平均a値を計算する.
                //   計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)).
                //
                dAveI0 = cCat.ChAve.GetCh(iCol0Index).dCh - dDarkI0Ave;  
                dAveI1 = cCat.ChAve.GetCh(iCol1Index).dCh - dDarkI1Ave;  
                // With an average present the per-file values are not read at all, and dAverage is
                // a single ratio of the Dark-subtracted averages.
                dAveTransmittance = dAveI1 / dAveI0;
            }
            else if ( cCat.Files != null )
            {
                //
                // 平均値が登録されていない場合は、平均a値を算出して計算する.
                //   計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)) / ファイル数(データ数).
                //
                dAveTransmittance = 0;
                dI0 = 0;
                dI1 = 0;
                // This branch runs only when the category has no average. Example with Dark 10/5:
                // files 110/55 and one file without channels give ratios 0.5 and nothing, so
                // dAverage is 0.5 / 2 = 0.25 and dI0Average is 100 / 2 = 50.
                for( int iDataCount = 0; iDataCount < cCat.Files.Length; iDataCount++) 
                {
                    //
                    // ターゲットデータのカウンタファイルを読み込む.
                    //
                    cTargetChInfo = cCat.GetChInfo( cCat.Files[iDataCount] );

                    //
                    // 計算方法: Σ((ファイルN_Ch0AVE-DarkCounter_Ch0AVE) / (ファイルN_Ch1AVE-DarkCounter_Ch1AVE)) / ファイル数(データ数).
                    //   ターゲットファイル内にカウンタ値がない場合は、ターゲットカテゴリAVE情報を使用して計算する.
                    //
                    double dVal0, dVal1;
                    if (cTargetChInfo.ChCount > 0)
                    {
                        dVal0 = cTargetChInfo.GetCh(iCol0Index).dCh - dDarkI0Ave;  
                        dI0 += dVal0;
                        dVal1 = cTargetChInfo.GetCh(iCol1Index).dCh - dDarkI1Ave;  
                        dI1 += dVal1;
                    }
                    else
                    {
                        // Files with no channel values fall back to the category average when one
                        // exists, and they still count toward the divisor.
                        if ( cCat.ChAve == null ) continue;
                        dVal0 = cCat.ChAve.GetCh(iCol0Index).dCh - dDarkI0Ave;  
                        dI0 += dVal0;
                        dVal1 = cCat.ChAve.GetCh(iCol1Index).dCh - dDarkI1Ave;  
                        dI1 += dVal1;
                    
                    }
                    dAveTransmittance += dVal1 / dVal0;
                }

                // The divisor is the full file count, including files whose values were skipped.
                dAveTransmittance = dAveTransmittance / cCat.Files.Length;
                dAveI0 = dI0 / cCat.Files.Length;
                dAveI1 = dI1 / cCat.Files.Length;
            }

            cRetOut.dI0Average = dAveI0;
            cRetOut.dI1Average = dAveI1;
            cRetOut.dAverage = dAveTransmittance;

            return cRetOut;
        }

        //
        // 出力用カテゴリデータ取得.
        //
        public stCategoryOutputResult GetOutputCategoryResult(emFileCategory emCat, int iCol0Index, int iCol1Index)
        {
            stCategoryOutputResult  cRetOut = new stCategoryOutputResult();

            // Other categories return the default struct, whose file array is null and whose
            // numbers are zero.
            if ( emCat.Equals(emFileCategory.Dark) ||emCat.Equals(emFileCategory.Air) ||emCat.Equals(emFileCategory.Cell) ||emCat.Equals(emFileCategory.Background) )
            {
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);
                cRetOut = GetOutputCategoryResult(cCategoryInfo, iCol0Index, iCol1Index);
            }
            
            return cRetOut;
        }
        //
        // ファイル（ファイルリスト、カウンタ番号、カウンタファイルのいづれか）が取り込まれているか.
        //
        public bool CheckEntryImageFile(emFileCategory emCat, int iIndex = 0)
        {
            bool ret = false;

            //
            // 対象データの取得.
            //
            clsCategoryDataInfo cCategoryInfo = null;
            switch ( emCat )
            {
                case emFileCategory.Dark:       cCategoryInfo = this._cDark; break;       
                case emFileCategory.Air:        cCategoryInfo = this._cAir; break;       
                case emFileCategory.Cell:       cCategoryInfo = this._cCell; break;       
                case emFileCategory.Background: cCategoryInfo = this._cBack; break;           
            }

            // Only the image file list decides the result; a category with just a counter file or
            // counter number counts as not entered.
            if (cCategoryInfo != null && cCategoryInfo.Files != null && cCategoryInfo.Files.Length > 0) 
            {
                ret = true;
            }

            return ret;
        }
        //
        // 選択区分カテゴリIndexの情報クリア.
        //
        public void InitCategoryDataAll()
        {
            // Only the categories are reset; the counter file list, facility, date and standard
            // category are kept.
            this._cDark  = new clsCategoryDataInfo(emFileCategory.Dark);
            this._cAir   = new clsCategoryDataInfo(emFileCategory.Air);
            this._cCell  = new clsCategoryDataInfo(emFileCategory.Cell);
            this._cBack  = new clsCategoryDataInfo(emFileCategory.Background);
        }

        //
        // 選択区分カテゴリIndexの情報クリア.
        //
        public void InitCategoryDataInfo(emFileCategory emCat, int iIndex = 0)
        {
            if ( emCat.Equals(emFileCategory.Dark) ||emCat.Equals(emFileCategory.Air) ||emCat.Equals(emFileCategory.Cell) ||emCat.Equals(emFileCategory.Background) )
            {
                //
                // 対象データの取得.
                //   対象データがない場合は終了.
                //
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);

                //
                // データとカウンタファイル情報をクリアする.
                //
                cCategoryInfo.ClearFile();
                cCategoryInfo.CounterFile = "";
                cCategoryInfo.CounterNo   = "";
                cCategoryInfo.InitChInfo();
            }
        }

        //
        // 指定Categoryのカテゴリ情報を取得する.
        //
        public clsCategoryDataInfo GetCategoryDataInfo(emFileCategory emCat)
        {
            clsCategoryDataInfo cRetCategoryDataInfo = null;

            switch(emCat)
            {
                // Any category other than these four gives null, which callers such as
                // GetCategoryStr treat as unknown.
                case emFileCategory.Dark:         cRetCategoryDataInfo = this.DarkData;   break;
                case emFileCategory.Air:          cRetCategoryDataInfo = this.AirData;   break;
                case emFileCategory.Cell:         cRetCategoryDataInfo = this.CellData;   break;
                case emFileCategory.Background:   cRetCategoryDataInfo = this.BackgroundData;   break;
            }

            return cRetCategoryDataInfo;
        }

        //
        // カテゴリ情報をカテゴリ設定情報にセットする.
        //
        public clsCategoryItem GetConfCategoryItemToCategoryInfo(emFileCategory emCat)
        {
            clsCategoryItem cRetData = new clsCategoryItem();
                
            //
            // 対象データの取得.
            //   対象データがない場合は終了.
            //
            clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);

            //
            // ファイル数がある場合は処理を実施する.
            //
            if ( cCategoryInfo.FileCount > 0 )
            {
                //
                // 設定情報にカテゴリ情報を格納する.
                //
                cRetData.Type = cCategoryInfo.Category.ToString();
                cRetData.CounterNo = cCategoryInfo.CounterNo;
                // The list is built from a fresh array, so editing the returned item does not
                // affect the stored files.
                cRetData.File = new System.Collections.Generic.List<string>(cCategoryInfo.Files);
            }
            return cRetData;
        }

        //
        // ファイルパスを設定する.
        //
        public void SetFile(emFileCategory emCat, string[] arrFilePath, int iIndex = 0)
        {
            if ( emCat.Equals(emFileCategory.Dark) ||emCat.Equals(emFileCategory.Air) ||emCat.Equals(emFileCategory.Cell) ||emCat.Equals(emFileCategory.Background) )
            {
                //
                // 対象データの取得.
                //
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);
                if ( cCategoryInfo != null )      
                {
                    //
                    // ファイルパスをセットして、格納する.
                    //
                    cCategoryInfo.SetFile(arrFilePath);
                    SetCategoryDataInfo(emCat, cCategoryInfo, iIndex);
                }
            }
        }



        //
        // カウンタファイル指定を設定する.
        //
        public void SetCounterFile(emFileCategory emCat, string sNo, string sFilePath)
        {
            if ( emCat.Equals(emFileCategory.Dark) ||emCat.Equals(emFileCategory.Air) ||emCat.Equals(emFileCategory.Cell) ||emCat.Equals(emFileCategory.Background) )
            {
                //
                // 対象データの取得.
                //
                clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);
                if ( cCategoryInfo != null ) 
                {
                    // Both values are stored before SetChCount runs because SetChCount uses a
                    // non-empty path for the lookup and falls back to the number only when the
                    // path is empty.
                    cCategoryInfo.CounterNo = sNo;
                    cCategoryInfo.CounterFile = sFilePath;

                    //
                    // カウンタ情報を取得する.
                    //
                    cCategoryInfo = SetChCount(cCategoryInfo);
                    // The index argument is always 0 here and is not used by SetCategoryDataInfo.
                    SetCategoryDataInfo(emCat, cCategoryInfo, 0);
                }
            }
        }


        //
        // カテゴリ情報を格納する.
        //
        public void SetCategoryDataInfo(emFileCategory emCat, clsCategoryDataInfo cCategory, int iIndex = 0)
        {
            switch (emCat)
            {
                case emFileCategory.Dark:  
                    // A copy is stored, so later changes to the object passed in do not reach this
                    // instance, although their channel objects stay shared.
                    this._cDark  = new clsCategoryDataInfo(cCategory);
                    break;
                case emFileCategory.Air:  
                    this._cAir  = new clsCategoryDataInfo(cCategory);
                    break;
                case emFileCategory.Cell:  
                    this._cCell  = new clsCategoryDataInfo(cCategory);
                    break;
                case emFileCategory.Background:  
                    this._cBack  = new clsCategoryDataInfo(cCategory);
                    break;
                default:  
                    break;
            }
        }

        //
        // カウンタIndex番号を振り分けた区分情報を作る.
        //
        public clsCategoryDataInfo SetChCount(clsCategoryDataInfo cCat)
        {
            // Requires SetCounterFileInfo to have run, since the counter file list is used below
            // without a null check. Returns a refreshed copy of cCat; the caller decides whether
            // to store it.
            clsCategoryDataInfo cDarkCategory = null;
            if ( !cCat.Category.Equals(emFileCategory.Dark) )
            {
                cDarkCategory = GetCategoryDataInfo(emFileCategory.Dark);
            }

            //
            // 送られてきた情報と同じものを複製する.
            //
            clsCategoryDataInfo cRetCategoryData = new clsCategoryDataInfo(cCat);

            //
            // カテゴリ情報内からファイル情報とカウンタ情報を取り出しカウンタ情報を生成する.
            //
            clsCounterFileInfo  cCounter    = null;
            //
            // カテゴリ情報内のカウンタ番号確定した番号からカウンタファイルを取出す.
            //   カウンタ番号が指定されていない場合は、カウンタのファイルパスから sCounterFile を作成する.
            //   - GUIより指定されるため、どちらか確定した方で取り出す.
            //
            bool bGetCounterFile = false;

            //
            // 更新リストを取得する.
            //
            if ( cCat.CounterFile == null )
            {
                bGetCounterFile = true;
            }
            else if ( cCat.CounterFile.Length == 0 )
            {
                bGetCounterFile = true;
            }

            // A non-empty path takes priority over the number; the number is tried only when the
            // path is empty, and with both empty no counter is found.
            if ( bGetCounterFile )
            {
                if ( cCat.CounterNo.Length > 0 )
                {
                    //
                    // カウンタファイルのNo情報から取り出す.
                    //
                    cCounter = m_cCounterFiles.GetCounterFileInfo(cCat.CounterNo, emCounterFileSearch.emFileNo);
                }
            }
            else
            {
                //
                // カウンタファイルから取り出す.
                //
                cCounter = m_cCounterFiles.GetCounterFileInfo(cCat.CounterFile, emCounterFileSearch.emFilePath);
            }

            //
            // 比較対象が登録されているかどうかを確認する.
            //
            if ( cCounter == null )
            {
                //
                // 対象データのカウンタファイルがない場合、
                //   カテゴリのAVE値もない場合は初期化する.
                if ( cCat.ChAve == null )
                {
                    //
                    // カウンタファイルを指定されていない場合、AVEデータを設定しない場合は初期化.
                    //
                    cRetCategoryData.InitChInfo();
                    this.m_sErrMsg = "- No Counter file.";
                }
            }
            else
            {
                // 
                // カテゴリ情報にファイルパスを格納する.
                //   入力を除外したため、無条件で更新していたが、カウンタファイルが正しく選択されていない場合、
                //   他カテゴリのファイルから取り出していた不具合の対応.
                //
                bool bGetCounterFilePath = false;

                if ( cCat.CounterFile == null )
                {
                    bGetCounterFilePath = true;
                }
                else if ( cCat.CounterFile.Length == 0 )
                {
                    bGetCounterFilePath = true;
                }

                if ( bGetCounterFilePath )
                {
                    // The found path is written to the source object, the copy, and the stored
                    // field, so the next lookup for this category goes by path.
                    cCat.CounterFile = cCounter.FileName;
                    cRetCategoryData.CounterFile = cCounter.FileName;
                    SetCategoryDataInfo(cCat.Category, cCat, 0);
                }

                //
                // 対象カテゴリにファイルが登録されているかどうかを確認する.
                //
                if ( cCat.FileCount > 0 )
                {
                    //
                    // ファイル情報がある場合は、
                    // データのファイル数分カウンタ値を取出す処理を実施する.
                    //

                    //
                    // ROIからカウンタ番号を取得する.
                    // 取り出したカウンタ情報を前回の情報から取り出す・取り出したカウンタ情報をAVE値データにセットする.
                    //

                    //
                    // まず正しく取り出せないROIをとり除くために、No_Listをクリアする.
                    //
                    cCounter.ClearNoFileList();

                    //
                    // 対象情報にセットするAVE値を生成する.
                    //   対象情報の背景情報を取得する.
                    //
                    clsCounterCh cDarkCh = null;
                    // For Dark nothing is subtracted; for the others the Dark average read at the
                    // top is used, and when Dark has none dSubBG stays 0 so the subtracted value
                    // equals the raw value.
                    if ( !cCat.Category.Equals(emFileCategory.Dark) )
                    {
                        cDarkCh = cDarkCategory.ChAve;
                    }
                    
                    //
                    // 帳簿記入用平均ファイル情報を取得する.
                    //
                    System.Collections.Generic.List<stChCount>  lChAve = new System.Collections.Generic.List<stChCount>();
                    string  sColId = "";
                    string  sChName = "";
                    double  dAve = -1;
                    double  dSubBG = 0;
                    bool    bGetChAve = false;     // file内のAVE値でない値が取れたかどうか.
       
                    //
                    // 対象カテゴリが持つチャンネルデータをクリアする.
                    //
                    cRetCategoryData.SetChAveInfo(null);

                    //
                    // 設定情報が設定済みの場合は設定情報から取得する.
                    //
                    if ( null != this.m_cFacility )
                    {
                        //
                        // 選択対象区分カテゴリ情報内が持つカウンタ情報を読み込む.
                        //   ファイルリストから数通りコラムを取得し、設定情報のCounterFileと照合し、設定抜けがないか確認する.
                        //   確認できればファイルリストから平均値を取得する.
                        //   確認できなかった場合は、finするカウンタファイルの数値から平均値を取得する.
                        //
                        for ( int iData = 0; iData < cCat.Files.Length; iData++)
                        {
                            // First pass: for each image file, every facility column is averaged
                            // over that single file and stored as that file's channel values.
                            string  sFile = cCat.Files[ iData ];
                            bool    bErr = false;
                            lChAve.Clear();
                            // A placeholder entry is written first, so a file whose columns all
                            // fail still has an entry, with zero channels.
                            cRetCategoryData.SetChInfo(cCat.Files[ iData ], null);

                            //
                            // 格納しているカウンタファイル数分出力データ作る.
                            //   格納しているのは背景情報も含んでいるため。
                            //
                            for ( int iColCount = 0; iColCount < this.m_cFacility.CounterFile.Count; iColCount++ )
                            {
                                //
                                // 現在の出力対象のカウンタファイル情報を取り出す.
                                //
                                sColId = this.m_cFacility.CounterFile[iColCount].Id; 
                                sChName = this.m_cFacility.CounterFile[iColCount].Name; 
                                dAve = -1;
                                dSubBG = 0;

                                if ( cCounter.GetAverageValue(new string[] { sFile }, sColId, ref dAve) )
                                {
                                    if ( clsCommonUtil.checkDoubleValueEnable(dAve) )
                                    {
                                        //
                                        // BG値を取得.
                                        //
                                        if ( cDarkCh != null )
                                        {
                                            // A channel name missing from the Dark values gives
                                            // NaN, which makes the subtracted value NaN as well.
                                            dSubBG = cDarkCh.GetCh(sChName).dCh;
                                        }

                                        //
                                        // 出力に必要な区分情報を作成し登録する.
                                        //
                                        stChCount ch = new stChCount(sChName, dAve, dAve - dSubBG); 
                                        // Example: an average of 120 with a Dark value of 20
                                        // stores 120 as the raw value and 100 as the value with
                                        // background removed.
                                        lChAve.Add(ch);
                                    }
                                    else
                                    {
                                        //
                                        // データに 9999.0 が含まれていたら処理を中断する.
                                        //
                                        break;
                                    }
                                }
                                else
                                {
                                    //
                                    // datファイルからの値取得ができなかった場合は、取得できなかったファイルとして記録する.
                                    //
                                    bErr = true;
                                }
                            }

                            //
                            // 取得した平均値をData情報に格納する
                            //
                            cRetCategoryData.SetChInfo(cCat.Files[ iData ], lChAve.ToArray());
                            if ( bErr )
                            {
                                cRetCategoryData.SetNoFile(sFile);
                            }
                        }

                        //
                        // ファイルリストから取得できない場合は、カウンタファイルから取得する.
                        // different_column_no_image_detected_0114_test_年月日_counter*.txt
                        //
                        lChAve.Clear();
                        // Second pass: each facility column is averaged over all image files
                        // together to build the category average.
                        for ( int iColCount = 0; iColCount < this.m_cFacility.CounterFile.Count; iColCount++ )
                        {
                            //
                            // 現在の出力対象のカウンタファイル情報を取り出す.
                            //
                            sColId = this.m_cFacility.CounterFile[iColCount].Id; 
                            sChName = this.m_cFacility.CounterFile[iColCount].Name; 
                            dAve = -1;
                            dSubBG = 0;

                            // A column whose average cannot be read is left out, and the loop goes
                            // on with the next column.
                            if ( cCounter.GetAverageValue(cCat.Files, sColId, ref dAve) )
                            {
                                if ( clsCommonUtil.checkDoubleValueEnable(dAve) )
                                {
                                    //
                                    // BG値を取得.
                                    //
                                    if ( cDarkCh != null )
                                    {
                                        dSubBG = cDarkCh.GetCh(sChName).dCh;
                                    }

                                    //
                                    // 出力に必要な区分情報を作成し登録する.
                                    //
                                    stChCount ch = new stChCount(sChName, dAve, dAve - dSubBG); 
                                    lChAve.Add(ch);
                                }
                                else
                                {
                                    //
                                    // データに 9999.0 が含まれていたら処理を中断し、all_folder_aveの値を使用してデータ収集を行う.
                                    //
                                    bGetChAve = true;
                                    // Columns gathered before the stop stay in lChAve and are
                                    // still stored as the average below.
                                    break;
                                }
                            }
                        }
                    }

                    //
                    // 取得できなかったファイル情報を格納する.
                    //
                    System.Collections.Generic.List<string>  lstFile = new System.Collections.Generic.List<string>(cCounter.NoFileList);

                    //
                    // ファイルリストから取得できない場合は、カウンタファイルから取得する.
                    //   No01_included_time_data_detected_0114_test_年月日_counter*.txt
                    //
                    if ( bGetChAve )
                    {
                        if ( cRetCategoryData.ChAve != null )
                        {
                            if ( cRetCategoryData.ChAve.ChCount > 0 )
                            {
                                //
                                // ファイルエラーを削除する.
                                //
                                for ( int i = 0; i < lstFile.Count; i++ )
                                {
                                    if ( cRetCategoryData.Files[0].Equals(lstFile[i]) )
                                    {
                                        lstFile.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //
                    // 収集した平均値を圧縮して対象区分のカテゴリ情報にセットする.
                    //
                    if ( lChAve.Count > 0 )
                    {
                        // With no usable column the average stays null, as set earlier in this
                        // call.
                        cRetCategoryData.SetAverageChInfo(lChAve.ToArray());
                    }

                    //
                    // 取得できなかったファイル情報を格納する.
                    //
                    cRetCategoryData.SetNoFileList(lstFile.ToArray());
                }
            }
            return cRetCategoryData;
        }


        //
        // カテゴリ情報を取得する.
        //   DarkかLaserExも同じであれば取得する情報もしくは取得したい情報もなし、.
        //
        private bool CheckColId( ref string sRetBeforeId, ref string sRetAfterId)
        {
            // Normalises a pair of column ids: both set gives true and clears the first when they
            // are equal; both empty gives false; only one set gives true with the value moved into
            // the second. Example: "A" and "" become "" and "A".
            bool    bResult = false;
            if ( sRetBeforeId.Length > 0 && sRetAfterId.Length > 0 )
            {
                if ( sRetBeforeId.Equals(sRetAfterId) )
                {
                    sRetBeforeId = "";
                }

                bResult = true;
            }
            else if ( sRetBeforeId.Length == 0 && sRetAfterId.Length == 0 )
            {
                bResult = false;
            }
            else
            {
                if ( sRetBeforeId.Length > 0 )
                {
                    sRetAfterId = sRetBeforeId;
                    sRetBeforeId = "";
                }

                bResult = true;
            }

            return bResult;
        }
        //
        // カテゴリ情報取得.
        //
        public emFileCategory GetCategoryToString(string sCategory)
        {
            emFileCategory sRet = emFileCategory.None;

            // Compares against the names of enum values 0 to 6 in order and returns the first
            // exact, case-sensitive match; no match gives None.
            for ( int i = 0; i < 7; i++)
            {
                if ( sCategory.Equals( ((emFileCategory)i).ToString()) )
                {
                    sRet = (emFileCategory)i;
                    break;
                }
            }

            return sRet;
        }

        public string GetCategoryStr(emFileCategory emCat, bool bLower, bool bOmit)
        {
            // DEF_STR is returned for any category that is not one of the four stored ones.
            string sCategory = DEF_STR;
            //
            // 対象データの取得.
            //   対象データがない場合は終了.
            //
            clsCategoryDataInfo cCategoryInfo = GetCategoryDataInfo(emCat);
            if (cCategoryInfo != null)
            {
                sCategory = cCategoryInfo.GetCategoryStr(bLower, bOmit);
            }


            return sCategory;
        }

        //
        // NO file(s)情報クリア.
        //
        public void ClearNoEntryAll()
        {
            if (this._cDark != null)
            {
                // Passing null clears the list; the image files and channel values are untouched.
                this._cDark.SetNoFileList(null);
            }
            if (this._cAir != null)
            {
                this._cAir.SetNoFileList(null);
            }
            if (this._cCell != null)
            {
                this._cCell.SetNoFileList(null);
            }
            if (this._cBack != null)
            {
                this._cBack.SetNoFileList(null);
            }
        }

        //
        // NO file(s)情報全部取得.
        //
        public string[] GetNoEntryFileAll()
        {
            System.Collections.Generic.List<string>  lAll= new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string>  lRet= new System.Collections.Generic.List<string>();

            if (this._cDark != null)
            {
                if (this._cDark.NoFiles.Length > 0) 
                    lAll.AddRange(this._cDark.NoFiles);
            }
            if (this._cAir != null)
            {
                if (this._cAir.NoFiles.Length > 0) 
                    lAll.AddRange(this._cAir.NoFiles);
            }
            if (this._cCell != null)
            {
                if (this._cCell.NoFiles.Length > 0) 
                    lAll.AddRange(this._cCell.NoFiles);
            }
            if (this._cBack != null)
            {
                if (this._cBack.NoFiles.Length > 0) 
                    lAll.AddRange(this._cBack.NoFiles);
            }
            // Removes duplicates while keeping the first occurrence order. Example: Dark missing a
            // and b and Air missing b and c give a, b, c. The comparison is exact, so paths
            // differing only in case stay separate.
            for (int i=0; i<lAll.Count; i++)
            {
                if ( Array.IndexOf(lRet.ToArray(), lAll[i]) < 0 )
                {
                    lRet.Add(lAll[i]);
                }
            }

            return lRet.ToArray();
        }

    }

}
