using System;
using System.Collections;
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavWaypointDetailsDialog : global::Torrimex.Obdatra.Common.UI.NavDialog
    {
        public NavWaypointDetailsDialog(string key) { }
        public event NavTextboxContentChangedEventHandler Textbox1ContentChanged;
        public event NavTextboxContentChangedEventHandler Textbox2ContentChanged;
        public event PositionChangedEventHandler PositionChanged;
        public event TDsChangedEventHandler TDsChanged;
        public event ImageSelectedDelegate ImageSelected;
        public string TextBox1Title { get; set; }
        public string TextBox2Title { get; set; }
        public string TextBox3Title { get; set; }
        public string TextBox4Title { get; set; }
        public string TextBox5Title { get; set; }
        public string TextBox1Content { get; set; }
        public string TextBox2Content { get; set; }
        public GlobePoint TextBox3Content { get; set; }
        public TDPair TextBox5Content { get; set; }
        public bool TDsVisible { get; set; }
        public ArrayList ImageList { get; set; }
        public Image SelectedIcon { get; set; }
        public int SelectedIconColor { get; set; }
        public string SelectedIconTitle { get; set; }
        public NavMessageResponseDelegate ConfirmationToEditTDsNeededDelegate { get; set; }
        public NavMessageResponseDelegate ConfirmationToEditLatLonNeededDelegate { get; set; }
        public void CallActionOnConfirmationToEditTDs(object sender, NavMessageResponseEventArgs e) { }
        public void CallActionOnConfirmationToEditLatLon(object sender, NavMessageResponseEventArgs e) { }
        public void SetCalculatedTDPair(TDPair tds) { }
        public void SetLabelListTitlesLeft(string title, string[] labels) { }
        public void SetLabelListTitlesRight(string title, string[] labels) { }
        public void SetLabelListValuesLeft(string[] values) { }
        public void SetLabelListValuesRight(string[] values) { }
    }
}
