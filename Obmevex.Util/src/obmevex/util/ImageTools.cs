/*
 * Composes pictures on disk by drawing text and downloaded images onto copies of template files,
 * uploads the result through Aliyun.AliOssCode.PutObject and removes temporary files.
 * CreateShareImg lays out a title, a two-line summary and info lines via LetterWatermark, then
 * downloads product pictures and places them via ImageWatermark. Both drawing methods take a
 * Graphics from CreateGraphics and finish in SaveAsJpeg, which writes a temp file and copies it
 * over the source. getAPPADSharpUrl overlays a QR code made by CreateQrCodeBitmap onto a
 * background copy. Location and the two entity classes carry positions, sizes and styling.
 */
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;

namespace Obmevex.Util
{
    public class ImageTools
    {
        /// <summary>
        /// 按克重计价的价格机制
        /// </summary>
        private const string WeightPriceMechanismId = "3DB23018-1FC3-4D43-AF94-5B8B6068B0E6";

        /// <summary>
        /// Linear scan over the installed GDI+ encoders by exact MIME string; returns null when
        /// none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.MimeType == mimeType)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// 以最高质量的jpeg保存图片并覆盖原文件
        /// </summary>
        private static void SaveAsJpeg(Image image, string path, string extension)
        {
            // The image was loaded with Image.FromFile, which keeps its source file locked until
            // disposal. So it is saved to a timestamped temp file (to 1/10000 s) in the same
            // folder, disposed, and only then copied over the original. The file keeps its
            // original extension while its contents are JPEG-encoded.
            string tempPath = Path.GetDirectoryName(path) + "\\" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + extension;
            EncoderParameters parameters = new EncoderParameters(1);
            // Quality is passed as a long; 100 is the top of its 0–100 range.
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
            image.Save(tempPath, GetEncoderInfo("image/jpeg"), parameters);
            // Disposes the caller's image, so callers must not touch it after this call.
            image.Dispose();
            File.Copy(tempPath, path, true);
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
        }

        /// <summary>
        /// The caller owns and must dispose the returned Graphics; bicubic interpolation matters
        /// because DrawImage scales overlays into the w×h box of their Location.
        /// </summary>
        private static Graphics CreateGraphics(Image image)
        {
            Graphics graphics = Graphics.FromImage(image);
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            return graphics;
        }

        /// <summary>
        /// 图片水印，水印图片绘制后删除
        /// </summary>
        public static string ImageWatermark(string path, List<ImageWatermarkEntity> imgs)
        {
            string extension = Path.GetExtension(path);
            // The comparison is case-sensitive and covers only lowercase .jpg, .bmp and .jpeg; any
            // other extension returns the path untouched without drawing.
            if (extension == ".jpg" || extension == ".bmp" || extension == ".jpeg")
            {
                Image image = Image.FromFile(path);
                Graphics graphics = CreateGraphics(image);
                foreach (ImageWatermarkEntity item in imgs)
                {
                    // Missing overlay files are skipped silently; every drawn overlay file is
                    // deleted afterwards, so callers pass temporary copies.
                    if (File.Exists(item.waterpath))
                    {
                        Image water = Image.FromFile(item.waterpath);
                        // x and y are truncated from float to int; the overlay is stretched to
                        // exactly w×h whatever its own aspect ratio.
                        graphics.DrawImage(water, new Rectangle((int)item.location.x, (int)item.location.y, item.location.w, item.location.h));
                        water.Dispose();
                        File.Delete(item.waterpath);
                    }
                }
                graphics.Dispose();
                SaveAsJpeg(image, path, extension);
            }
            return path;
        }

        /// <summary>
        /// 文字水印
        /// </summary>
        public static string LetterWatermark(string path, List<LetterWatermarkEntity> list)
        {
            string extension = Path.GetExtension(path);
            // Unlike ImageWatermark, lowercase .png is also accepted here.
            if (extension == ".jpg" || extension == ".bmp" || extension == ".jpeg" || extension == ".png")
            {
                Image image = Image.FromFile(path);
                Graphics graphics = CreateGraphics(image);
                foreach (LetterWatermarkEntity item in list)
                {
                    Brush brush = new SolidBrush(item.color);
                    // Only x and y of Location are used for text; w and h play no part.
                    graphics.DrawString(item.letter, item.font, brush, item.location.x, item.location.y);
                }
                graphics.Dispose();
                SaveAsJpeg(image, path, extension);
            }
            return path;
        }

        /// <summary>
        /// 按长度拆分字符串
        /// </summary>
        public static string[] getstr(string strs, int len)
        {
            // Produces ceil(Length/len) chunks; e.g. 45 characters with len 20 give three pieces
            // of 20, 20 and 5.
            double length = strs.Length;
            string[] result = new string[int.Parse(Math.Ceiling(length / len).ToString())];
            for (int i = 0; i < result.Length; i++)
            {
                // Clamps len to what is left, which is how the final, shorter chunk is cut.
                len = len <= strs.Length ? len : strs.Length;
                result[i] = strs.Substring(0, len);
                strs = strs.Substring(len, strs.Length - len);
            }
            return result;
        }

        /// <summary>
        /// 生成商品分享图并上传
        /// </summary>
        public static string CreateShareImg(string title, string zhaiyao, string gold, string weight, string classification, string id, List<string> imgs, string url, string PriceMechanismId)
        {
            // Any exception anywhere in the pipeline makes the method return an empty string
            // instead of propagating.
            try
            {
                string templatePath = AppDomain.CurrentDomain.BaseDirectory + "Template\\ShareImg\\sharetemp.jpg";
                string sharePath = AppDomain.CurrentDomain.BaseDirectory + "Template/ShareImg/tem/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                string result = string.Empty;
                if (File.Exists(templatePath))
                {
                    File.Copy(templatePath, sharePath, true);
                }
                // Unless the template copy exists and at least one picture URL is given, nothing
                // is drawn or uploaded and the result stays empty.
                if (File.Exists(sharePath) && imgs.Count > 0)
                {
                    List<LetterWatermarkEntity> letters = new List<LetterWatermarkEntity>();
                    Color titleColor = Color.Black;
                    Color summaryColor = Color.FromArgb(71, 71, 71);
                    Color infoColor = Color.FromArgb(123, 123, 123);
                    string fontName = "微软雅黑";
                    Font titleFont = new Font(fontName, 23f, FontStyle.Bold);
                    Font textFont = new Font(fontName, 19f);

                    //标题
                    if (title.Length >= 20)
                    {
                        // A title of 20 or more characters is cut to 20 plus "...", so a title of
                        // exactly 20 characters also gets the ellipsis.
                        title = title.Substring(0, 20) + "...";
                    }
                    letters.Add(new LetterWatermarkEntity
                    {
                        letter = title,
                        location = new Location { x = 35f, y = 48f },
                        font = titleFont,
                        color = titleColor
                    });

                    //摘要，最多两行
                    if (!string.IsNullOrEmpty(zhaiyao))
                    {
                        // Average character width = measured width of the whole summary ÷
                        // zhaiyao.Length. lineLength is how many such characters fit into the
                        // template width minus 65 px. E.g. width 750 leaves 685 px; at 25 px per
                        // character that is 27 per line.
                        string summary = zhaiyao.Replace("\n", "");
                        // Measurement opens the original template rather than the copy; only its
                        // width and a Graphics for MeasureString are needed.
                        Image template = Image.FromFile(templatePath);
                        Graphics measure = Graphics.FromImage(template);
                        SizeF size = measure.MeasureString(summary, textFont);
                        float lineWidth = template.Width - 30 - 35;
                        float charWidth = size.Width / zhaiyao.Length;
                        int lineLength = (int)(lineWidth / charWidth);
                        measure.Dispose();
                        template.Dispose();
                        string[] lines = getstr(summary, lineLength);
                        // At most two summary lines are drawn, at y 113 and 153, both from x 35.
                        for (int i = 0; i < lines.Length && i < 2; i++)
                        {
                            LetterWatermarkEntity line = new LetterWatermarkEntity();
                            line.color = summaryColor;
                            line.font = textFont;
                            if (i == 0)
                            {
                                line.letter = lines[i];
                                line.location = new Location { x = 35f, y = 113f };
                            }
                            else
                            {
                                string text = lines[i];
                                // A second line that fills the whole lineLength may have more text
                                // after it, so its last character is replaced with "…".
                                if (lines[i].Length == lineLength)
                                {
                                    text = text.Remove(lines[i].Length - 1, 1) + "…";
                                }
                                line.letter = text;
                                line.location = new Location { x = 35f, y = 153f };
                            }
                            letters.Add(line);
                        }
                    }

                    letters.Add(new LetterWatermarkEntity
                    {
                        letter = "成       色：" + gold,
                        location = new Location { x = 65f, y = 1200f },
                        font = textFont,
                        color = infoColor
                    });
                    // The weight line is added only for the weight pricing mechanism and when
                    // weight is not the exact string "0.00g-0.00g".
                    if (PriceMechanismId == WeightPriceMechanismId && weight != "0.00g-0.00g")
                    {
                        letters.Add(new LetterWatermarkEntity
                        {
                            letter = "克      重：" + weight,
                            location = new Location { x = 65f, y = 1250f },
                            font = textFont,
                            color = infoColor
                        });
                    }
                    Location classLocation = new Location { x = 65f, y = 1300f };
                    // This is the exact negation of the condition above, so the classification
                    // line moves up to 1250 when no weight line occupies that row.
                    if (weight == "0.00g-0.00g" || PriceMechanismId != WeightPriceMechanismId)
                    {
                        classLocation.y = 1250f;
                    }
                    letters.Add(new LetterWatermarkEntity
                    {
                        letter = "产品分类：" + classification,
                        location = classLocation,
                        font = textFont,
                        color = infoColor
                    });
                    // Text is drawn and saved first; ImageWatermark then reopens the saved
                    // sharePath to add pictures.
                    LetterWatermark(sharePath, letters);

                    //商品图片
                    List<ImageWatermarkEntity> images = new List<ImageWatermarkEntity>();
                    // Index 0 is drawn 690×690 at (30,215); indexes 1 and 2 become 224×224
                    // thumbnails at x 30 and 263 on row y 914; higher indexes keep a zero-size
                    // Location at the origin.
                    for (int i = 0; i < imgs.Count; i++)
                    {
                        // The name combines a timestamp to the second with the index, keeping the
                        // downloads of one call apart.
                        string imgPath = AppDomain.CurrentDomain.BaseDirectory + "Template\\ShareImg\\tem\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + i.ToString() + ".jpg";
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(imgs[i], imgPath);
                        }
                        Location location = new Location();
                        if (i == 0)
                        {
                            location.x = 30f;
                            location.y = 215f;
                            location.w = 690;
                            location.h = 690;
                        }
                        if (i == 1)
                        {
                            location.x = 30f;
                            location.y = 914f;
                            location.w = 224;
                            location.h = 224;
                        }
                        if (i == 2)
                        {
                            location.x = 263f;
                            location.y = 914f;
                            location.w = 224;
                            location.h = 224;
                        }
                        images.Add(new ImageWatermarkEntity { waterpath = imgPath, location = location });
                    }
                    // The last URL is downloaded again to its own file. Only with more than three
                    // pictures is that file placed as a fourth 224×224 thumbnail at x 496.
                    string lastPath = AppDomain.CurrentDomain.BaseDirectory + "Template\\ShareImg\\tem\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + "last" + ".jpg";
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(imgs[imgs.Count - 1], lastPath);
                    }
                    if (imgs.Count > 3)
                    {
                        images.Add(new ImageWatermarkEntity
                        {
                            waterpath = lastPath,
                            location = new Location { x = 496f, y = 914f, w = 224, h = 224 }
                        });
                    }
                    Thread.Sleep(10);
                    // ImageWatermark deletes each picture file it draws; the File.Exists checks
                    // below cover sharePath, and lastPath whether or not it was drawn.
                    ImageWatermark(sharePath, images);
                    // The result is whatever PutObject returns for the key "shareImg/" + id.
                    result = Aliyun.AliOssCode.PutObject(sharePath, "shareImg/" + id);
                    if (File.Exists(sharePath))
                    {
                        File.Delete(sharePath);
                    }
                    if (File.Exists(lastPath))
                    {
                        File.Delete(lastPath);
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// After a one-second pause, copies waterbg.png to Image/{productId}.png and reports true
        /// if that file then exists, deleting it before returning; any exception gives false.
        /// </summary>
        public static bool GetWatermarkImg(string productId, string manageId, string goodsNo, string size, decimal? goldWeight, decimal? goldWeightB)
        {
            try
            {
                string bgPath = AppDomain.CurrentDomain.BaseDirectory + "\\Image\\waterbg.png";
                string imgPath = AppDomain.CurrentDomain.BaseDirectory + "\\Image\\" + productId + ".png";
                Thread.Sleep(1000);
                if (File.Exists(bgPath))
                {
                    File.Copy(bgPath, imgPath, true);
                }
                if (File.Exists(imgPath))
                {
                    File.Delete(imgPath);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 生成广告分享图（背景图加二维码）并上传
        /// </summary>
        public static string getAPPADSharpUrl(string APPADId, string BGurl, string FileParameterJson, string QRCodeUrl, string EnCode)
        {
            try
            {
                // The OSS key and the local file name both end in EnCode, so one ad id can hold
                // several images told apart by EnCode.
                string ossKey = "APPAD/" + APPADId + "/" + EnCode;
                string dir = AppDomain.CurrentDomain.BaseDirectory + "\\APPAD\\" + APPADId + "\\";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The QR file name is a 1/10000-second timestamp followed by Str.GetRandNum(4).
                string qrcodePath = dir + "\\" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + Str.GetRandNum(4) + ".jpg";
                string imgPath = dir + EnCode + ".jpg";
                string result = string.Empty;
                // BGurl is treated as a local file path; when it does not exist, no copy is made
                // and drawing works on whatever already sits at imgPath.
                if (File.Exists(BGurl))
                {
                    File.Copy(BGurl, imgPath, true);
                }
                GetQrCodeImg(QRCodeUrl, qrcodePath);
                // The JSON must contain X, Y, W and H. X and Y parse as float and W and H as int,
                // so a fractional W or H throws FormatException.
                JObject parameter = (JObject)FileParameterJson.ToJson();
                Location location = new Location();
                location.x = float.Parse(parameter["X"].ToString());
                location.y = float.Parse(parameter["Y"].ToString());
                location.w = int.Parse(parameter["W"].ToString());
                location.h = int.Parse(parameter["H"].ToString());
                List<ImageWatermarkEntity> images = new List<ImageWatermarkEntity>();
                images.Add(new ImageWatermarkEntity { waterpath = qrcodePath, location = location });
                // imgPath ends in .jpg, which ImageWatermark accepts, so the QR code is drawn and
                // its file deleted there.
                ImageWatermark(imgPath, images);
                result = Aliyun.AliOssCode.PutObject(imgPath, ossKey);
                if (File.Exists(imgPath))
                {
                    File.Delete(imgPath);
                }
                return result;
            }
            catch (Exception)
            {
                // Unlike CreateShareImg, failures here propagate to the caller.
                throw;
            }
        }

        /// <summary>
        /// Error correction level M, 9 px per module, two-module quiet zone, square output. E.g. a
        /// 25-module matrix gives (25 + 2×2) × 9 = 261 px per side.
        /// </summary>
        private static Bitmap CreateQrCodeBitmap(string QRCodeUrl)
        {
            QrEncoder encoder = new QrEncoder(ErrorCorrectionLevel.M);
            QrCode qrCode = encoder.Encode(QRCodeUrl);
            GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(9, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            DrawingSize size = renderer.SizeCalculator.GetSize(qrCode.Matrix.Width);
            Bitmap bitmap = new Bitmap(size.CodeWidth, size.CodeWidth);
            Graphics graphics = Graphics.FromImage(bitmap);
            renderer.Draw(graphics, qrCode.Matrix);
            return bitmap;
        }

        /// <summary>
        /// 生成二维码图片到本地
        /// </summary>
        public static void GetQrCodeImg(string QRCodeUrl, string qrcodepath)
        {
            // The file is written as PNG whatever extension qrcodepath carries; getAPPADSharpUrl
            // passes a .jpg name.
            Bitmap bitmap = CreateQrCodeBitmap(QRCodeUrl);
            bitmap.Save(qrcodepath, ImageFormat.Png);
        }

        /// <summary>
        /// 生成二维码图片并上传
        /// </summary>
        public static void SaveQrCodeImg(string QRCodeUrl, string qrcodepath)
        {
            Bitmap bitmap = CreateQrCodeBitmap(QRCodeUrl);
            // qrcodepath is used as the upload key, not a local path; the bitmap goes through a
            // fixed local file that is deleted after PutObject.
            string localPath = AppDomain.CurrentDomain.BaseDirectory + "\\Template\\ShareImg\\zenbarcode.png";
            bitmap.Save(localPath, ImageFormat.Png);
            Aliyun.AliOssCode.PutObject(localPath, qrcodepath);
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
            }
        }
    }

    /// <summary>
    /// Pixel placement; w and h only affect image overlays, where they set the drawn size.
    /// </summary>
    public class Location
    {
        public float x { get; set; }
        public float y { get; set; }
        public int w { get; set; }
        public int h { get; set; }
    }

    /// <summary>
    /// One text item drawn with its own colour and font at location x,y.
    /// </summary>
    public class LetterWatermarkEntity
    {
        public string letter { get; set; }
        public Color color { get; set; }
        public Location location { get; set; }
        public Font font { get; set; }
    }

    /// <summary>
    /// Overlay picture file plus its target box; ImageWatermark deletes the file after drawing it.
    /// </summary>
    public class ImageWatermarkEntity
    {
        public string waterpath { get; set; }
        public Location location { get; set; }
    }
}
