/*
 * A Windows Forms user control that shows one image, loaded from its resources, in a picture box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FilterProDT.CustomControls
{
    public class HomePageWinFormControl : UserControl
    {
        private IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;

        public HomePageWinFormControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The component container is disposed only for explicit disposal and only when it exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image is read by resource key. Layout is suspended until every property is set, so
        /// it is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterProDT.CustomControls.HomePageWinFormControl));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(4, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(538, 367);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // HomePageWinFormControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "HomePageWinFormControl";
            this.Size = new System.Drawing.Size(561, 382);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
