namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// While the user browses the chart (drags a zoom frame) the chart does not follow the vessel;
    /// NotifyBrowsing says the browsing kept the vessel in view, so following resumes when it ends.
    /// </summary>
    public class ChartViewport
    {
        private readonly ChartCanvas _Canvas;
        private bool _Browsing;
        private bool _Resume;

        internal ChartViewport(ChartCanvas canvas)
        {
            _Canvas = canvas;
        }

        public bool Browsing
        {
            get { return _Browsing; }
            set
            {
                _Browsing = value;
                if (!value && _Resume)
                {
                    _Resume = false;
                    _Canvas.ResumeFollowing();
                }
            }
        }

        public void NotifyBrowsing()
        {
            _Resume = true;
        }
    }
}
