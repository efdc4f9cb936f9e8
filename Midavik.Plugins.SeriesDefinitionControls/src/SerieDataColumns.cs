/*
 * Lets the user pick one column of a data series from a drop-down and reports the choice as that
 * column's Id. AssignSerie fills the list, optionally with evaluable columns only, and must run
 * before SelectedColumnId can select anything.
 */
using System.Windows.Forms;
using PribeTia.Framework.DataManagerLib.DataMediator;

namespace Midavik.Plugins.SeriesDefinitionControls
{
	public partial class SerieDataColumns : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Keeps the column behind each list entry, so the Id can be read back from the selected
		/// item.
		/// </summary>
		private class DataColumnWrapper
		{
			private IDataColumn dataColumn;

			public DataColumnWrapper(IDataColumn dataColumn)
			{
				this.dataColumn = dataColumn;
			}

			public IDataColumn AssignedDataColumn
			{
				get { return dataColumn; }
			}


			public override string ToString()
			{
				return dataColumn.ColumnName;
			}

		}


		public SerieDataColumns()
		{
			InitializeComponent();
		}


		public void AssignSerie(IDataSerie dataSerie, bool numericOnly)
		{
			// Clearing first makes each call replace the previous series' columns rather than
			// append to them.
			cbSeriesColumnEdit.Properties.Items.Clear();
			foreach (IDataColumn iDataColumn in dataSerie.DataColumns)
			{
				if (numericOnly && !iDataColumn.IsEvaluableColumn())
					continue;
				cbSeriesColumnEdit.Properties.Items.Add(new DataColumnWrapper(iDataColumn));
			}
		}

		public int? SelectedColumnId
		{
			get
			{
				if (cbSeriesColumnEdit.SelectedIndex == -1)
				{
					return null;
				}

				DataColumnWrapper sc = cbSeriesColumnEdit.SelectedItem as DataColumnWrapper;
				if (sc == null)
				{
					return null;
				}

				return sc.AssignedDataColumn.Id;

			}
			set
			{
				// Clearing the selection first means a null value or an Id that is not in the list
				// leaves nothing selected; otherwise the first item with a matching Id is
				// selected.
				cbSeriesColumnEdit.SelectedIndex = -1;
				if (value.HasValue)
				{
					for (int index = 0; index < cbSeriesColumnEdit.Properties.Items.Count; index++)
					{
						DataColumnWrapper sc = cbSeriesColumnEdit.Properties.Items[index] as DataColumnWrapper;
						if (sc == null)
						{
							continue;
						}

						if (sc.AssignedDataColumn.Id == value.Value)
						{
							cbSeriesColumnEdit.SelectedIndex = index;
							return;
						}
					}
				}
			}
		}
	}
}
