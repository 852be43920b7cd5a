/*
 * Hosts a chart canvas inside an inner panel and links it to an information bar that reports
 * position, chart and voyage details. The Canvas setter fills the panel with the canvas, builds
 * the bar from the canvas context and registers that bar with the canvas. The status setters write
 * text or layout into panels of the ChartPaneForm reached through Canvas.PaneBaseForm, so Canvas
 * must be assigned before any of them is called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.AbstractChart.Info;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Summary description for ChartCanvasContainer.
	/// </summary>
	public class ChartCanvasContainer : System.Windows.Forms.UserControl
	{
		private ChartCanvas	_ChartCanvas;
		private InformationBar _InfoBar;
		private System.Windows.Forms.Panel pnlChartCanvasInner;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		public ChartCanvasContainer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds and attaches an IChartCanvas to this control.
		/// </summary>
		public ChartCanvas Canvas 
		{
			set 
			{
				// Docking to Fill makes the canvas take up the whole inner panel, which is
				// anchored on all four sides and so resizes with this control.
				_ChartCanvas = value;
				_ChartCanvas.Dock = DockStyle.Fill;
				pnlChartCanvasInner.Controls.Add(_ChartCanvas);
				// Each assignment creates a new bar, and the bar gets the canvas context before it
				// is registered, as one sink for all three kinds of information.
				_InfoBar = new InformationBar( this );
				_InfoBar.CoordinateSystem	= CoordinateSystemEnum.Lat_Lon;
				_InfoBar.GlobeContext		= _ChartCanvas.GetContext();
				_ChartCanvas.SetPositionInfo( _InfoBar );
				_ChartCanvas.SetChartInfo( _InfoBar );
				_ChartCanvas.SetVoyageInfo( _InfoBar );
			}
			get 
			{ 
				return _ChartCanvas; 
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the canvas and bar are released only
			// as far as the base control disposes its child controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlChartCanvasInner = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlChartCanvasInner
			// 
			this.pnlChartCanvasInner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlChartCanvasInner.BackColor = System.Drawing.Color.DarkSlateBlue;
			this.pnlChartCanvasInner.Location = new System.Drawing.Point(0, 26);
			this.pnlChartCanvasInner.Name = "pnlChartCanvasInner";
			this.pnlChartCanvasInner.Size = new System.Drawing.Size(664, 486);
			this.pnlChartCanvasInner.TabIndex = 0;
			// 
			// ChartCanvasContainer
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnlChartCanvasInner);
			this.Name = "ChartCanvasContainer";
			this.Size = new System.Drawing.Size(664, 512);
			this.ResumeLayout(false);

		}
		#endregion

		public void SetPosition( String s )
		{
			// The safe cast leaves the text unchanged when the pane form is not a ChartPaneForm.
			ChartPaneForm f = Canvas.PaneBaseForm as ChartPaneForm;
			if( f != null )
				f.pnlPosition.Text = s;
		}

		public void SetScale( String s )
		{
			ChartPaneForm f = Canvas.PaneBaseForm as ChartPaneForm;
			f.pnlOverscale.Text = s;
		}

		public void SetRoute( String s )
		{
			ChartPaneForm f = Canvas.PaneBaseForm as ChartPaneForm;
			f.pnlRoute.Text = s;
		}

		/// <summary>
		/// widths must hold at least three entries: overscale, position, then route panel widths,
		/// in that order.
		/// </summary>
		public void SetInfoBarAppearance( Color foreColor, Color backColor, Font textFont, int[] widths )
		{
			ObdatraPanel menusPanel = ((ChartPaneForm)Canvas.PaneBaseForm).pnlMenus;
			menusPanel.ForeColor		= foreColor;
			menusPanel.BackColor		= backColor;
			menusPanel.Font			= textFont;

			ChartPaneForm form= ((ChartPaneForm)Canvas.PaneBaseForm);
			form.pnlOverscale.Width	= widths[ 0 ];
			form.pnlPosition.Width	= widths[ 1 ];
			form.pnlRoute.Width		= widths[ 2 ];
		}

		public void HandlePositionClick()
		{
		}

	}
}
