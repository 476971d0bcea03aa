/*
 * Custom DataGridView cell and column types. Both text-box cells start editing as soon as they are
 * entered unless read-only, and the button cell starts an edit on content click. The combo box
 * cell can be refilled from a string array with an optional preselection. Every Clone override
 * sets ValueType to string on the copy, so cells the grid makes from a template carry string
 * values. DGVButtonColumn is built on DGVCustomButtonCell and accepts only button cells as a
 * replacement template.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace FileManager
{
	#region DGV TextBox(独自機能)
	#region DGVのコントロール処理
	public class DGVCustomTextBox : DataGridViewTextBoxCell
	{
		protected override void OnEnter(int rowIndex, bool throughMouseClick)
		{
			if (!ReadOnly)
			{
				DataGridView view = DataGridView;

				// Passing true selects the whole cell text in the editing control, so typing
				// replaces the old value.
				view.BeginEdit(true);
			}
		}
		public override object Clone()
		{
			// base.Clone creates an instance of the same runtime type, so this cast holds for the
			// template copies the grid makes.
			var source = (DGVCustomTextBox)base.Clone();
			source.ValueType = typeof(string);

			return source;
		}
	}
	#endregion

	/// <summary>
	/// 数値テキストボックス
	/// </summary>
	public class DGVNumericTextBox : DataGridViewTextBoxCell
	{
		/// <summary>
		/// 独自制御
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="throughMouseClick"></param>
		protected override void OnEnter(int rowIndex, bool throughMouseClick)
		{
			if (!ReadOnly)
			{
				DataGridView view = DataGridView;

				view.BeginEdit(true);
			}
		}


		public override object Clone()
		{
			var source = (DGVNumericTextBox)base.Clone();
			source.ValueType = typeof(string);

			return source;
		}

	}
	#endregion

	#region DGV ComboBox(独自機能)
	#region DGVのコントロール処理
	/// <summary>
	/// DGV内ComboBoxの設定
	/// </summary>
	public class DGVCustomComboBoxCell : DataGridViewComboBoxCell
    {
        public void SetItem(string[] arrItem, int iSelectIndex)
        {
            // Items is cleared before refilling. An index outside 0 to arrItem.Length - 1, such as
            // -1, leaves Value as it was, even if that value is no longer in the list.
            this.Items.Clear();
            for (int ii = 0; ii < arrItem.Length; ii++)
            {
                this.Items.Add(arrItem[ii]);
            }

            if (iSelectIndex >= 0 && iSelectIndex < arrItem.Length)
            {
                this.Value = this.Items[iSelectIndex];
            }
        }
        public override object Clone()
        {
            var source = (DGVCustomComboBoxCell)base.Clone();
            source.ValueType = typeof(string);

            return source;
        }
    }
    #endregion

    #endregion

    #region DGV Button

    public class DGVCustomButtonCell : DataGridViewButtonCell
    {
        #region 初期化 (DGVCustomButtonCell)
        public DGVCustomButtonCell()
        {
        }
        #endregion
        /// <summary>
        /// ハンドラ追加
        /// </summary>
        /// <param name="e"></param>
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            this.DataGridView.BeginEdit(false);
        }
        public override object Clone()
        {
            var source = (DGVCustomButtonCell)base.Clone();
            source.ValueType = typeof(string);

            return source;
        }
    }

    #endregion
    /// <summary>
    /// ボタン列のDataGridViewColumn(独自？)
    /// </summary>
    public class DGVButtonColumn : DataGridViewColumn
    {
        public DGVButtonColumn()
            : base(new DGVCustomButtonCell())
        {
            // Fixed column width in pixels.
            this.Width = 38;
        }
        public override object Clone()
        {
            DGVButtonColumn c = (DGVButtonColumn)base.Clone();
            return c;
        }
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Lets only DataGridViewButtonCell itself or its subclasses be the template, not
                // other cell types.
                if (value != null && !typeof(DataGridViewButtonCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("Specify a type derived from DataGridViewButtonCell.");
                }
                base.CellTemplate = value;
            }
        }
    }

}
