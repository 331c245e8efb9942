/*
 * Shows artist, title and description as three stacked text rows between a station picture on the
 * left and a country picture on the right. Each property setter stores its value and pushes it
 * straight to the matching label, or to the picture box's ImageLocation, which loads the image
 * from that path or URL. The Resize and VisibleChanged events both run OnResize, which lays out
 * the five child controls again from the current size and rescales the label fonts.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MediaPortal.GUI.MyStreamRadio
{
    public partial class crtDisplay : UserControl
    {
        private string artist;
        private string title;
        private string desciption;
        private string station;
        private string country;

        public crtDisplay()
        {
            InitializeComponent();
         }

        /// <summary>
        /// Layout is redone on becoming visible as well, so a control resized while hidden is laid
        /// out before it is shown.
        /// </summary>
        private void crtDisplay_VisibleChanged(object sender, System.EventArgs e)
        {
            OnResize();
        }
        private void crtDisplay_Resize(object sender, System.EventArgs e)
        {
            OnResize();
        }

        public string Artist
        {
            get
            {
                return artist;
            }
            set
            {
                artist = value;
                lblArtist.Text = value;
            }
        }
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                lblTitle.Text = value;
            }
        }
        public string Desciption
        {
            get
            {
                return desciption;
            }
            set
            {
                desciption = value;
                lblDescription.Text = value;
            }
        }
        public string Station
        {
            get
            {
                return station;
            }
            set
            {
                station = value;
                picStation.ImageLocation = value;
            }
        }
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
                picCountry.ImageLocation = value;
            }
        }

        /// <summary>
        /// Splits the width into six equal columns: one each for the two pictures and four for the
        /// text rows. A width of 626 gives c = 104, labels 416 wide at x = 104 and the country
        /// picture at x = 520, leaving 2 pixels unused. A height of 103 gives rows 34 high at y =
        /// 0, 34 and 68.
        /// </summary>
        private void OnResize()
        {
            int Width = this.Width;
            int Height = this.Height;
            int c = Width / 6;

            lblArtist.Width = 4 * c;
            lblArtist.Height = Height / 3;
            lblArtist.Location = new Point(c, 0);

            lblTitle.Width = 4 * c;
            lblTitle.Height = Height / 3;
            lblTitle.Location = new Point(c, Height / 3);

            lblDescription.Width = 4 * c;
            lblDescription.Height = Height / 3;
            lblDescription.Location = new Point(c, (Height / 3) * 2);

            picStation.Width = c;
            picStation.Height = Height;
            picStation.Location = new Point(0, 0);

            picCountry.Width = c;
            picCountry.Height = Height;
            picCountry.Location = new Point(c * 5, 0);

            float lblHeight = lblArtist.Height;

            // Font size is 60 percent of the row height in pixels, used directly as points, so 34
            // gives 20.4. A height under 3 makes it zero, which the Font constructor rejects, so the
            // fonts are kept as they are.
            float fntSize = (lblHeight*6)/10;

            if (fntSize > 0)
            {
                // The new fonts keep each label's font family and style; only the size changes.
                lblArtist.Font = new Font(lblArtist.Font.Name, fntSize, lblArtist.Font.Style);
                lblTitle.Font  = new Font(lblTitle.Font.Name, fntSize, lblTitle.Font.Style);
                lblDescription.Font = new Font(lblDescription.Font.Name, fntSize, lblDescription.Font.Style);
            }

            Invalidate();
            // DoEvents processes every queued window message, including the repaint requested
            // above, so other event handlers can run before this method returns.
            Application.DoEvents();
        }
    }
}
