using System;
using System.Drawing;
using System.Resources;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Helper
{

    internal class GRM
    {

        /// <summary>
        /// Used for synchronization purpose
        /// </summary>
        private static readonly object ObjLock = new object();

        /// <summary>
        /// Resourcemanager to access the Images
        /// </summary>
        private static DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager _rsmImage;

        /// <summary>
        /// Resourcemanager to access the Texts
        /// </summary>
        private static DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager _rsmTxt;

        /// <summary>
        /// Instance of the TpsResourceManager
        /// </summary>
        private static DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager ImgResourceManager
        {
            get
            {
                // The lock makes sure two threads asking for the first image at once end up
                // sharing one manager instead of each creating their own.
                lock (ObjLock)
                {
                    if (_rsmImage == null)
                    {
                        _rsmImage = new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager();
                        // Image names are matched without regard to case, so "Stop.png" and
                        // "stop.png" find the same resource.
                        _rsmImage.IgnoreCase = true;
                    }

                    return _rsmImage;
                }
            }
        }


        /// <summary>
        /// Getting pictures from Dcl are done through this method
        /// </summary>
        /// <param name="fileName">filename of the image</param>
        /// <returns></returns>
        private static Image GetRSMImage(string fileName)
        {
            try
            {
                // Kept even though GetImage checks too, because this private path may be reached
                // from other members of the class.
                if (string.IsNullOrEmpty(fileName))
                {
                    return null;
                }

                // Any failure from the resource manager is reported and turned into a null, so
                // callers must handle a null image in both the empty-name case and the failure
                // case.
                return ImgResourceManager.GetImage(fileName);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("GRM", "GetImage", exception);
                return null;
            }
        }


        /// <summary>
        /// Gets a picture used by the DCL
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Image GetImage(string fileName)
        {
            // Empty or null names give null without touching the resource manager, so a caller can
            // pass an unset name and simply get no image.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }


            return GetRSMImage(fileName);
        }


        /// <summary>
        /// Create a TextResourceManger based on the name of the main project.
        /// This method has to be invoked from the start of the main project,
        /// and the name given to this method should be the name of the main project 
        /// files e.g. { Jog, Calibration, ConfigService, ...}.
        /// </summary>
        /// <param name="mainProjectName">The name of the main project</param>
        public static void CreateTextResourceManager(string mainProjectName)
        {
            // Only the first call has any effect; later calls with another project name keep the
            // manager built from the first name.
            if (_rsmTxt == null)
            {
                // For a project named "Jog" this loads "JogTexts.dll" and reads the "Jog.strings"
                // resource from it.
                string textResourceName = string.Format("{0}.strings", mainProjectName);
                string projectTextAssemblyName = string.Format("{0}Texts.dll", mainProjectName);

                // A missing text assembly throws out of this method; unlike image loading, nothing
                // here catches it.
                TafAssembly textAssembly = TafAssembly.Load(projectTextAssemblyName);

                _rsmTxt = new TpsResourceManager(textResourceName, textAssembly);
                _rsmTxt.IgnoreCase = true;
            }
        }

        /// <summary>
        /// Gets a string used by the DCL
        /// </summary>
        /// <param name="stringId"></param>
        /// <returns></returns>
        public static string GetString(string stringId)
        {
            // Before CreateTextResourceManager has run, every lookup yields an empty string rather
            // than failing, so labels stay blank instead of crashing the view.
            if (_rsmTxt != null)
            {
                return _rsmTxt.GetString(stringId);
            }
            return string.Empty;
        }

        // BitMaps
        /// <summary>
        /// Makes a bitmap GrayScale
        /// </summary>
        /// <param name="bitmap">bitmap to convert</param>
        /// <returns>gray scaled picture</returns>
        public static Image BitMapGrayScaling(Image bitmap)
        {

            // Works on a copy so the caller's image is left unchanged.
            Bitmap grayBitmap = new Bitmap(bitmap);
            // Locking as 32 bits per pixel makes every pixel exactly four bytes, so each step of 4
            // lands on the start of a pixel and no row padding is left over.
            BitmapData bmpData = grayBitmap.LockBits(new Rectangle(0, 0, grayBitmap.Width,
             grayBitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);

            IntPtr ptr = bmpData.Scan0;
            int bytes = bmpData.Stride * grayBitmap.Height;
            byte[] rgbValues = new byte[bytes];
            Marshal.Copy(ptr, rgbValues, 0, bytes);

            for (int i = 0; i < bytes; i += 4)  // Get Average of the 3 color element and set the 3 to the average
            {

                // In memory each pixel is stored blue, green, red, then a fourth byte that this
                // loop leaves untouched.
                byte blue = rgbValues[i];
                byte green = rgbValues[i + 1];
                byte red = rgbValues[i + 2];

                // The weights add up to 256, so pure white stays 255; for red 200, green 100 and
                // blue 50 the result is (15400 + 15100 + 1400) / 256 = 124.
                byte average = (byte)((77 * red + 151 * green + 28 * blue) / 256);

                rgbValues[i] = rgbValues[i + 1] = rgbValues[i + 2] = average;
            }

            // Copy the RGB values back to the bitmap
            Marshal.Copy(rgbValues, 0, ptr, bytes);
            // Unlocking writes the changed bytes back into the bitmap; the returned image is not
            // usable until this has run.
            grayBitmap.UnlockBits(bmpData);

            return grayBitmap;
        }

        /// <summary>
        /// Combines two bitmaps
        /// </summary>
        /// <param name="background">the bitmap used as a background</param>
        /// <param name="foreground">the bitmap that are drawn/placed on the background</param>
        /// <returns>the combination</returns>
        public static Image CombineBitMap(Image background, Image foreground)
        {
            // With no size given, the foreground is drawn at its own pixel size.
            return CombineBitMap(background, foreground, new Size(foreground.Width, foreground.Height));
        }


        /// <summary>
        /// Combines two bitmaps
        /// </summary>
        /// <param name="background">the bitmap used as a background</param>
        /// <param name="foreground">the bitmap that are drawn/placed on the background</param>
        /// <param name="foreGroundSize">the required size of the foreground bitmap</param>
        /// <returns>the combination</returns>
        public static Image CombineBitMap(Image background, Image foreground, Size foreGroundSize)
        {
            // Drawing goes onto a copy so the background image passed in is not altered on
            // success.
            Bitmap finalImage = new Bitmap(background);

            ImageAttributes imgAttributes = new ImageAttributes();
            try
            {
                // white in the foreground is drawn transparent
                imgAttributes.SetColorKey(Color.White, Color.White);

                // For a background 100 wide and a foreground 40 wide, X is 30; a foreground larger
                // than the background gives a negative offset and is cropped on both sides.
                Rectangle destination = new Rectangle()
                {
                    Size = foreGroundSize,
                    X = (background.Width - foreGroundSize.Width) / 2, // center horizontally
                    Y = (background.Height - foreGroundSize.Height) / 2
                };

                using (Graphics graphics = Graphics.FromImage(finalImage))
                {
                    // If the width and height from foreground do not match the width and height
                    // that is specified in the destination rectangle, image will be scaled.
                    graphics.DrawImage(foreground, destination, 0, 0, foreground.Width, foreground.Height, GraphicsUnit.Pixel, imgAttributes);
                    return finalImage;
                }
            }

            catch (Exception exception)
            {
                ExceptionHandler.HandleException("GRM", "CombineBitMap", exception);
                // On failure the caller gets back the very background instance it passed in, not a
                // copy.
                return background;
            }
        }

        /// <summary>
        /// Resizes a bitMap
        /// </summary>
        /// <param name="width">the width to resize the bitMap to</param>
        /// <param name="height">the height to resize the bitMap to</param>
        /// <param name="bitMap">the bitMap to be resized</param>
        /// <returns>the resize bitMap</returns>
        public static System.Drawing.Image ResizeBitMap(int width, int height, System.Drawing.Image bitMap)
        {
            // The new bitmap is built before the try block, so a zero or negative size throws to
            // the caller instead of being reported.
            Bitmap changebitMap = new Bitmap(width, height);
            ImageAttributes imgAttributes = new ImageAttributes();

            try
            {
                Rectangle destination = new Rectangle(0, 0, width, height);

                using (Graphics graph = Graphics.FromImage(changebitMap))
                {

                    // Drawing the whole source into the destination rectangle stretches or shrinks
                    // it, without keeping the aspect ratio.
                    graph.DrawImage(bitMap, destination, 0, 0, bitMap.Width, bitMap.Height, GraphicsUnit.Pixel, imgAttributes);

                    return changebitMap;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("GRM", "ResizeBitMap", exception);
                // On failure the original image is returned unchanged, so the result may not have
                // the requested size.
                return bitMap;
            }
        }

        /// <summary>
        /// makes a bitMap transparent
        /// </summary>
        /// <param name="bitMap">the bitMap that will be transparent</param>
        /// <param name="transColor">the color that the bitMap will be transparent</param>
        /// <returns>the transparent bitMap</returns>
        public static Image MakeImageTransparent(Image bitMap, Color transColor)
        {
            // Keeps the original size, so only transparency changes.
            return MakeImageTransparent(bitMap, transColor, bitMap.Width, bitMap.Height);
        }

        /// <summary>
        /// makes a bitMap transparent
        /// </summary>
        /// <param name="bitMap">the bitMap that will be transparent</param>
        /// <param name="transColor">the color that the bitMap will be transparent</param>
        /// <param name="newWidth">the new width of the bitMap</param>
        /// <param name="newHeight">the new height of the bitMap</param>
        /// <returns>the transparent bitMap</returns>
        public static Image MakeImageTransparent(Image bitMap, Color transColor, int newWidth, int newHeight)
        {
            ImageAttributes imgAttributes = new ImageAttributes();
            Bitmap transparentImage = new Bitmap(newWidth, newHeight);
            try
            {
                // Only pixels that exactly match this one color become transparent; near matches
                // stay visible.
                imgAttributes.SetColorKey(transColor, transColor);
                Rectangle destination = new Rectangle(0, 0, newWidth, newHeight);

                using (Graphics graph = Graphics.FromImage(transparentImage))
                {
                    graph.DrawImage(bitMap, destination, 0, 0, bitMap.Width, bitMap.Height, GraphicsUnit.Pixel, imgAttributes);
                    return transparentImage;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("GRM", "MakeImageTransparent", exception);
                return bitMap;
            }
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="exception">The Exception to handle and display in a windows.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, Exception exception)
        {
            ShowErrorDialog(owner, string.Empty, string.Empty, exception, false);
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="exception">The Exception to handle and display in a windows.</param>
        /// <param name="ignoreLocation">Specifies if the location should be ignored or not.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, Exception exception, bool ignoreLocation)
        {
            ShowErrorDialog(owner, string.Empty, string.Empty, exception, ignoreLocation);
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="text">Message which accompany the Exception as a prefix.</param>
        /// <param name="exception">The Exception to handle and display in a windows.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, string text, Exception exception)
        {
            ShowErrorDialog(owner, text, string.Empty, exception, false);
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="text">Message which accompany the Exception as a prefix.</param>
        /// <param name="exception">The Exception to handle and display in a windows.</param>
        /// <param name="ignoreLocation">Specifies if the location should be ignored or not.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, string text, Exception exception, bool ignoreLocation)
        {
            ShowErrorDialog(owner, text, string.Empty, exception, ignoreLocation);
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="text">Message which accompany the Exception as a prefix.</param>
        /// <param name="caption">The caption in the dialog.</param>
        /// <param name="exception">The Exception to handle and display in a windows.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, string text, string caption, Exception exception)
        {
            ShowErrorDialog(owner, text, caption, exception, false);
        }


        /// <summary>
        /// Shows a MessageBox to display the given Exception
        /// </summary>
        /// <param name="owner">Control used to determine the owner window.</param>
        /// <param name="text">Message which accompany the Exception as a prefix.</param>
        /// <param name="caption">The caption in the dialog.</param>
        /// <param name="exception">The exceptions to handle and display in a windows.</param>
        /// <param name="ignoreLocation">Specifies if the location should be ignored or not.</param>
        public static void ShowErrorDialog(System.Windows.Forms.Control owner, string text, string caption, Exception exception, bool ignoreLocation)
        {
            // A null exception shows no dialog and is not passed to the handler.
            if (exception == null)
            { return; }

            // The exception is passed to the handler before the dialog appears, so it is handled
            // even if the user never reads the message.
            ExceptionHandler.HandleException(owner, text, exception);

            // The blank line only goes in when a prefix text is present, so a dialog without a
            // prefix starts directly with the exception message.
            if (text != string.Empty)
            {
                text += "\r\n\r\n";
            }

            // Internal exceptions carry extra location details; with ignoreLocation set they fall
            // through to the inner-message or plain-message branches.
            if (!ignoreLocation && exception is InternalException)
            {
                InternalException myException = (InternalException)exception;
                // The type name is stripped so only the location details remain under the message.
                string locationInfo = myException.ExtendedErrorInformation.Replace("DRAVEVIO.Robotics.InternalException", "").Trim();

                GTPUMessageBox.Show(owner, null, string.Format("{0}{1}\r\n\r\n{2}", text, myException.Message, locationInfo), new object[] { caption, null });
            }
            else if (exception.InnerException != null && exception.Message != exception.InnerException.Message)
            {
                GTPUMessageBox.Show(owner, null , string.Format("{0}{1}\r\n\r\n{2}", text, exception.Message, exception.InnerException.Message), new object[] { caption, null });
            }
            else
            {
                GTPUMessageBox.Show(owner, null, string.Format("{0}{1}", text, exception.Message), new object[] { caption, null });
            }
        }

    }

}
