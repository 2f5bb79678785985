/*
 * Captures the filter stages in this control as images split into printable sheets.
 * GetSchematicImages first renders the whole stage stack to schematicImage.png in the user's temp
 * folder, then reopens that file to cut it into groups of two stages, stacks two groups per sheet,
 * and saves and reloads the sheets. The two steps share state only through files in the temp
 * folder, so the snapshot must be written before the stitching step reads it. The mouse wheel
 * changes the zoom factor, which the snapshot resets to 1 first.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using FilterPro.Common;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.IO;
using FilterProDT.Localization;
using System.Resources;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for SchematicImageControl.xaml
    /// </summary>
    public partial class SchematicImageControl : UserControl
    {
        /// <summary>
        /// Zoom factor changed by the mouse wheel in steps of 0.1, and reset to 1 before each
        /// snapshot.
        /// </summary>
        private double scaler = 1;

        private String _activeFilterFileName;

        public String ActiveFilterFileName
        {
            get { return _activeFilterFileName; }
            set { _activeFilterFileName = value; }
        }

        public SchematicImageControl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the argument is a
        /// FilterControls.FilterStage.
        /// </summary>
        public void AddFilterStage(object filterStage)
        {
            filterStageStack.Children.Add((FilterControls.FilterStage)filterStage);
        }

        public void ClearFilters()
        {
            filterStageStack.Children.Clear();
        }

        /// <summary>
        /// Crops the saved snapshot into groups of n stages and stacks m groups per sheet. For
        /// example, five stages 100 wide with heights 50, 80, 60, 40 and 70 give grpNo 3 and r 2.
        /// Sheet 0 is 200 by 140, and sheet 1 is 100 by 70. With no stages, both counts are 0 and
        /// an empty array is returned.
        /// </summary>
        private Bitmap[] GetStichedSchematicImage2()
        {
            String tempPath = Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User);
            //No of Child images to be concatenated
            int n = 2;
            //No of grouped images
            int grpNo = (int)Math.Ceiling((double)filterStageStack.Children.Count / (double)n);
            // Sizes are read from ActualWidth and ActualHeight, which are truncated to whole
            // pixels.
            int totalCount = filterStageStack.Children.Count;
            int[] Width1 = new int[totalCount];
            for (int i = 0; i < totalCount; i++)
            {
                Width1[i] = (int)((FilterControls.FilterStage)filterStageStack.Children[i]).ActualWidth;
            }

            //No of images to appended in a row
            int m = 2;
            //Set of images concatenated in rows
            int r = (int)Math.Ceiling((double)grpNo / (double)m);

            // A group's width is the sum of its stages' widths, because those stages sit side by
            // side in the snapshot.
            int[] Width = new int[grpNo];
            for (int i = 0; i < grpNo; i++)
            {
                int sum = 0;
                for (int j = 0; j < n; j++)
                {
                    int count = i * n + j;
                    if (count < totalCount)
                    {
                        sum += (int)((FilterControls.FilterStage)filterStageStack.Children[count]).ActualWidth;
                    }
                }
                Width[i] = sum;
            }
            // A group's height is the tallest stage in it, so shorter stages leave blank space
            // below them in the crop.
            int[] Height = new int[grpNo];
            for (int j = 0; j < grpNo; j++)
            {
                int sumHgt = 0;
                for (int m1 = 0; m1 < n; m1++)
                {
                    int count = j * n + m1;
                    if ((count < totalCount) && (sumHgt < (int)((FilterControls.FilterStage)filterStageStack.Children[count]).ActualHeight))
                    {
                        sumHgt = (int)((FilterControls.FilterStage)filterStageStack.Children[count]).ActualHeight;
                    }
                }
                Height[j] = sumHgt;
            }
            string imgPath = tempPath + "\\schematicImage.png";
            // Each pass reopens the PNG written by GetFilterImageSnapshot and saves one crop as
            // grpImage_i.bmp.
            for (int i = 0; i < grpNo; i++)
            {
                Bitmap objImage = new Bitmap(imgPath);
                int x = 0;
                int y = 0;
                int H = 0;
                int W = 0;
                // Crop x is the sum of all earlier group widths and y stays 0, which matches
                // stages laid out left to right from the image's left edge.
                for (int j = 0; j < i; j++)
                {
                    x += Width[j];
                }
                H = Height[i];
                W = Width[i];
                Bitmap bitmap = objImage.Clone(new System.Drawing.Rectangle(x, y, W, H), objImage.PixelFormat);
                bitmap.Save(tempPath + "\\grpImage_" + i + ".bmp");
                bitmap.Dispose();
                objImage.Dispose();
                System.Threading.Thread.Sleep(500);
            }
            Bitmap bitmap1 = null;
            // Each sheet j holds groups j*m through j*m+m-1, stacked vertically.
            for (int j = 0; j < r; j++)
            {
                int startCount = j * m;
                int endCount = startCount + (m - 1);
                // The last sheet may hold fewer than m groups, so the range is cut off at the last
                // group index.
                if (endCount > (grpNo - 1))
                {
                    endCount = (grpNo - 1);
                }
                int height = 0;
                int width = 0;
                for (int i = startCount; i <= endCount; i++)
                {
                    height += Height[i];
                }
                int tempWidth = 0;
                for (int i = startCount; i <= endCount; i++)
                {
                    if (tempWidth < Width[i])
                    {
                        tempWidth = Width[i];
                    }
                }
                width = tempWidth;
                int x = 0, y = 0;
                // The sheet is as wide as its widest group and as tall as its groups combined. It
                // is filled white so that narrower groups leave white margins.
                bitmap1 = new Bitmap(width, height);
                Graphics imageGraph1 = System.Drawing.Graphics.FromImage(bitmap1);
                SolidBrush tBrush = new SolidBrush(System.Drawing.Color.White);
               System.Drawing.Rectangle tRect = new System.Drawing.Rectangle(0, 0, width, height);
                imageGraph1.FillRectangle(tBrush, tRect);
                tBrush.Dispose();
                // Groups are drawn at x 0, and y moves down by each group bitmap's height. The
                // count check skips slots beyond the last group.
                for (int i1 = 0; i1 < m; i1++)
                {
                    int count = j * m + i1;
                    if (count <= (grpNo - 1))
                    {
                        Bitmap childImage = new Bitmap(Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User)
                             + "\\grpImage_" + count + ".bmp");
                        imageGraph1.DrawImage(childImage, new System.Drawing.Point(x, y));
                        y += childImage.Height;
                        childImage.Dispose();
                    }
                }
                bitmap1.Save(tempPath + "\\Sheet_" + j + ".bmp");
                bitmap1.Dispose();
                imageGraph1.Dispose();
            }
            // Sheets are reloaded from disk after their in-memory bitmaps were disposed, and these
            // bitmaps are handed to the caller.
            Bitmap[] sheetImage = new Bitmap[r];
            for (int j = 0; j < r; j++)
            {
                sheetImage[j] = new Bitmap(tempPath + "\\Sheet_" + j + ".bmp");
            }
            return sheetImage;
        }
        /// <summary>
        /// Renders filterStageStack at 96 DPI and saves it as a PNG in the user's temp folder.
        /// GetStichedSchematicImage2 later reads it back from there.
        /// </summary>
        public void GetFilterImageSnapshot()
        {
            //We need to reset to zoom back to normal for snapshot
            scaler = 1;
            Zoom();
            //Reset jolt
            scrollViewer.ScrollToLeftEnd();
            scrollViewer.ScrollToTop();
            // The layout is updated so that ActualWidth and ActualHeight reflect the reset zoom
            // and scroll before the size of the render target is taken.
            filterStageStack.UpdateLayout();

            RenderTargetBitmap RTB = new RenderTargetBitmap((int)filterStageStack.ActualWidth, (int)
                   filterStageStack.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);

            RTB.Render(filterStageStack);

            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(RTB));
            // This must be the same path that GetStichedSchematicImage2 builds from the temp
            // variable and schematicImage.png.
            String tempPath = Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User)
                + "\\schematicImage.png";
            // Create the file on disk
            using (Stream stm = File.Create(tempPath))
            {
                pngEncoder.Save(stm);
                stm.Flush();
                stm.Close();
            }
        }

        /// <summary>
        /// Order matters here, because the stitching step reads the file the snapshot writes.
        /// </summary>
        public Bitmap[] GetSchematicImages()
        {
            GetFilterImageSnapshot();
            return GetStichedSchematicImage2();
        }

        private void Zoom()
        {
        }
        /// <summary>
        /// A negative wheel delta zooms out and any other value zooms in. There is no upper limit.
        /// </summary>
        private void filterStageStack_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                // Zooming out stops once scaler is at or below 0.2, so it cannot go much below
                // that value.
                if (scaler > 0.2)
                    scaler -= 0.1;
            }
            else
            {
                scaler += 0.1;
            }
            Zoom();
        }
    }
}
