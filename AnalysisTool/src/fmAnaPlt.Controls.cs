using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace NorleTor
{
    public partial class fmAnaPlt : System.Windows.Forms.Form
    {
        #region 0. GUI

        #region GUI Object Index에 따른 object 받기용

        /// <summary>
        /// Returns null for any index outside 0..2.
        /// </summary>
        private System.Windows.Forms.Label lblGuiRes_HAggr_Get(int idx)
        {
            System.Windows.Forms.Label lbl = null;


            switch (idx)
            {
                case 0:
                    lbl = lblGuiRes_HAggr_0;
                    break;
                case 1:
                    lbl = lblGuiRes_HAggr_1;
                    break;
                case 2:
                    lbl = lblGuiRes_HAggr_2;
                    break;
            }

            return lbl;

        }

        private System.Windows.Forms.Label lblGuiResAutorg_Get(int idx)
        {
            System.Windows.Forms.Label lbl = null;

            switch (idx)
            {
                case 0:
                    lbl = lblGuiRes_Autorg_0;
                    break;
                case 1:
                    lbl = lblGuiRes_Autorg_1;
                    break;
                case 2:
                    lbl = lblGuiRes_Autorg_2;
                    break;
            }

            return lbl;

        }
        
        private System.Windows.Forms.Label lblGuiResAggregate_Get(int idx)
        {
            System.Windows.Forms.Label lbl = null;

            switch (idx)
            {
                case 0:
                    lbl = lblGuiRes_Aggr_0;
                    break;
                case 1:
                    lbl = lblGuiRes_Aggr_1;
                    break;
                case 2:
                    lbl = lblGuiRes_Aggr_2;
                    break;
            }

            return lbl;

        }

        #endregion

        #region ScrollBar Object e

        #region Scroll Horizontal :sbhGuiResult

        private void sbhGuiResult_SetMaximum()
        {
            Boolean bIsVisible = true;

            // Scroll range is the overflow width, e.g. 1000 - 800 gives 200; no overflow hides and
            // disables the bar.
            int iWidthMax = PNL_GUIRES_WIDTH - pnlGuiRes_0.Width;
            if (iWidthMax < 1)
            {
                iWidthMax = 0;
                bIsVisible = false;
            }

            sbhGuiResult.Maximum = iWidthMax;
            sbhGuiResult.Visible = bIsVisible;
            sbhGuiResult.Enabled = bIsVisible;
        }

        private void sbhGuiResult_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            pnlGuiResult_SetLeft(0, sbhGuiResult.Value);
            pnlGuiResult_SetLeft(1, sbhGuiResult.Value);
            pnlGuiResult_SetLeft(2, sbhGuiResult.Value);
        }
        #endregion

        #region Scroll Vertical :sbvGuiResult

        private void sbvGuiResult_Scroll(object sender, ScrollEventArgs e)
        {
            pnlGuiResult_SetDataAll(sbvGuiResult.Value);
            // Panel contents move on scroll, so the selection is applied again; -1 means nothing
            // is selected.
            if (m_iFileListSelectIndex >= 0)
                pnlGuiResult_Select(m_arrAnalysisList[m_iFileListSelectIndex].sId);
        }
        private void sbvGuiResult_SetMaximum()
        {
            Boolean bIsVisible = false;

            int iFileCount = m_arrAnalysisList.Count;
            if (iFileCount > 0)
            {
                // One scroll step per file, so the maximum is the last file index.
                sbvGuiResult.Maximum = iFileCount - 1;
            }
            else
            {
                sbvGuiResult.Maximum = 0;
                sbvGuiResult.Value = 0;
            }

            // Three result panels are shown, so scrolling is needed only past three files.
            if (iFileCount > 3)
                bIsVisible = true;

            sbvGuiResult.Visible = bIsVisible;
            sbvGuiResult.Enabled = bIsVisible;
        }
        #endregion
        #endregion

        #endregion
        #region tsProgress

        /// <summary>
        /// Note the parameter order: the maximum comes first, then the minimum.
        /// </summary>
        private void tsProgress_Set(int iMax, int iMin)
        {
            tsProgress.Minimum = iMin;
            tsProgress.Maximum = iMax;
        }

        private void tsProgress_Visible(bool bVisible)
        {
            tsProgress.Visible = bVisible;
        }

        private void tsProgress_Update(int iValue)
        {
            // The value must lie within Minimum..Maximum, or the progress bar throws
            // ArgumentOutOfRangeException.
            tsProgress.Value = iValue;
            // Forces a repaint now, since this runs on the UI thread and the bar would otherwise
            // not redraw between updates.
            this.Refresh();
            // Blocks the UI thread for 200 ms on every call, so ten updates add about two seconds.
            System.Threading.Thread.Sleep(200);
        }
        #endregion

        #region 2. chtMain, LogY, LogX

        private void ckbLogX_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ckbLogX.Checked == true)
            {
                // A log axis can't show zero or negative values, so either bound at or below zero
                // refuses the log X-axis.
                if (PLT_SHOW_VAL_MAX.X <= 0.0F || PLT_SHOW_VAL_MIN.X <= 0.0F)
                {
                    // Detach the handler so unchecking here doesn't re-enter this method and
                    // redraw; _bLogX keeps its earlier value and the return skips the replot.
                    ckbLogX.CheckedChanged -= ckbLogX_CheckedChanged;
                    ckbLogX.Checked = false;
                    ckbLogX.CheckedChanged += ckbLogX_CheckedChanged;
                    clsCommonUtil.showMsg("X-axis could not be displayed in Log scale because of the negative number or zero.");
                    return;
                }
            }
            _bLogX = ckbLogX.Checked;

            clsGuiUtil.BeginUpdate(grpPointDetails);
            // Reset the point-detail header before replotting on the new scale.
            lblPltHeader_Init(false);
            grpPointDetails.Refresh();
            clsGuiUtil.EndUpdate(grpPointDetails);


            clsGuiUtil.BeginUpdate(chtMain);
            UpdatePlot();
            clsGuiUtil.EndUpdate(chtMain);
        }

        private void ckbLogY_CheckedChanged(object sender, System.EventArgs e)
        {
            _bLogY = ckbLogY.Checked;

            clsGuiUtil.BeginUpdate(grpPointDetails);
            lblPltHeader_Init(false);
            grpPointDetails.Refresh();
            clsGuiUtil.EndUpdate(grpPointDetails);

            clsGuiUtil.BeginUpdate(chtMain);
            UpdatePlot();
            clsGuiUtil.EndUpdate(chtMain);
        }

        private void ckbNKraStandard_CheckedChanged(object sender, System.EventArgs e)
        {
            DrawNkratkyStandardLine(ckbNKraStandard.Checked);
        }
        #endregion

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
