/*
 * Shows an image in a small modal window that closes when clicked. ShowDialog builds a new form
 * and picture box on each call and stores them in static fields shared by the helper methods.
 * MyResize then sizes the form to the image and shrinks it to fit the primary screen's working
 * area. A click on either the form or the picture closes it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Structure
{
    public static class OriginalImageView
    {
        private static PictureBox _pbImage;
        private static Form _form;

        public static void ShowDialog(Image img)
        {
            // A null image opens no window.
            if (img == null)
                return;

            _form = new Form();
            _form.Size = Size.Empty;

            // Must run before MyResize, which reads the picture box and the form's margins.
            InitializeComponent();

            _pbImage.Image = img;

            MyResize();

            _form.StartPosition = FormStartPosition.CenterParent;
            _form.ShowIcon = false ;
            _form.ShowInTaskbar = false ;

            _form.Cursor = Cursors.Hand;

            _form.ShowDialog();
        }

        static void LargeImageView_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// wenn das image zu gro§ ist wird es ein wenig kleiner angezeit
        /// </summary>
        private static void MyResize()
        {
//			Ungrš§e von Form und Image berechnen. Wichtig ist dabei, da§ der Designer nicht
//			mithilfe seiner Zusammengemixten Anchor- und Dockeigenschaften der Controls ein
//			falsches Ergebnis produziert, und alt vertraute Werte verwendet werden.

            _pbImage.SizeMode = PictureBoxSizeMode.AutoSize;
            // With AutoSize and only a top-left anchor, the picture box takes the image's own
            // size, so its Right and Bottom measure the image.
            _pbImage.Anchor = AnchorStyles.Left | AnchorStyles.Top;

            // The client size covers the image's far edges plus the box and form margins on each
            // axis.
            Size f = new Size(_pbImage.Right + _pbImage.Margin.Horizontal + _form.Margin.Horizontal, _pbImage.Bottom + _pbImage.Margin.Vertical + _form.Margin.Vertical);
            //Skalierung der Anzeige falls der Bildschirm zu klein ist

            bool resizeNecessary = false ;

            // Example: needed height 1500 and working area height 1000 give 0.667; height becomes
            // 1000 and a width of 900 becomes 600, so the aspect ratio is kept.
            float vScaleFactor = (float)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height) / (float)(f.Height);
            if (vScaleFactor < 1.0)
            {

                f.Height = (int)(f.Height * vScaleFactor);
                f.Width = (int)(f.Width * vScaleFactor);
                resizeNecessary = true;
            }


            // The width check uses the size already reduced for height, so a second shrink happens
            // only when the image is still too wide.
            float hScaleFactor = (float)System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / (float)f.Width;
            if (hScaleFactor < 1.0)
            {
                f.Width = (int)(f.Width * hScaleFactor);
                f.Height = (int)(f.Height * hScaleFactor);
                resizeNecessary = true;
            }

            // Zoom with anchors on all sides lets the picture box stretch with the smaller form
            // and scale the image inside it, keeping its proportions.
            if (resizeNecessary)
            {
                _pbImage.SizeMode = PictureBoxSizeMode.Zoom;
                _pbImage.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top; ;
            }

            // This size replaces the default client size set in InitializeComponent.
            _form.ClientSize  = f;
        }

        /// <summary>
        /// Builds the controls in designer style. BeginInit and SuspendLayout keep layout from
        /// running until all properties are set.
        /// </summary>
        private static void InitializeComponent()
        {

            _pbImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(_pbImage)).BeginInit();
            _form.SuspendLayout();
            // 
            // _pbImage
            // 
            _pbImage.Location = new System.Drawing.Point(12, 12);
            _pbImage.Name = "_pbImage";
            _pbImage.Size = new System.Drawing.Size(114, 73);
            _pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _pbImage.TabIndex = 0;
            _pbImage.TabStop = false;
            _pbImage.Click += new System.EventHandler(MyClick);
            // 
            // OriginalImageView
            // 
            _form.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            _form.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            _form.ClientSize = new System.Drawing.Size(138, 97);
            _form.Controls.Add(_pbImage);
            _form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            _form.MaximizeBox = false;
            _form.Name = "OriginalImageView";
            _form.Load += new System.EventHandler(LargeImageView_Load);
            _form.Click += new System.EventHandler(MyClick);
            ((System.ComponentModel.ISupportInitialize)(_pbImage)).EndInit();
            _form.ResumeLayout(false);
            _form.PerformLayout();

        }

        /// <summary>
        /// The form is shown with ShowDialog, so closing it returns control to the ShowDialog
        /// caller.
        /// </summary>
        private static void MyClick(object sender, EventArgs e)
        {
            _form.Close();
        }
    }
}
