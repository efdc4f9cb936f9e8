/*
 * Downloads a rectangle of OpenStreetMap tiles for one input record on a worker thread, stitches
 * them into a single TIFF and writes a world file and a projection file beside it. Start checks
 * the folder, stores the record and launches MainLoop, which turns the box corners into tile
 * numbers, runs DownloadMapTiles and then SaveTilesToMaps, and deletes the temporary tile files in
 * its finally block. Progress, completion and error codes go to a dialog as messages once a handle
 * has been set. Stop raises the shared m_MainLoopBreak flag, which both loops poll before each
 * tile, so the work ends early without an error message.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;
using static Midavik.Plugins.MapAnalystControl.BatchMapDownloader.BatchMessageSender;


namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    public class COORDS_PAIR
    {
        public double d_dLat;
        public double d_dLon;
    }

    ///////////////////////////////////////////////////////////////
    ///
    /// class OSMMapsDownloadBatchManager - consolidation class
    /// created for the sake of the batch map download
    /// 
    ///////////////////////////////////////////////////////////////
    class OSMMapsDownloadBatchManager
    {
      
        /// <summary>
        /// Every tile is handled as 256 by 256 pixels: downloaded tiles are redrawn onto a bitmap
        /// of this size, and the mosaic is sized and laid out in multiples of it.
        /// </summary>
        public const Int32 MAP_TILE_WIDTH = 256;
        public const Int32 MAP_TILE_HEIGHT = 256;

        protected OSMMapsDownloadBatchInputRecord m_inpRecord;

        private Thread m_thread;

        /// <summary>
        /// Stop flag shared by the calling thread and the worker: 0 means keep going, 1 asks the
        /// loops to stop. It is only read and written through Interlocked.
        /// </summary>
        private Int32 m_MainLoopBreak;

        private DateTime m_startDT;

        /// <summary>
        /// Becomes true the first time DlgHandle is assigned and is never cleared; until then every
        /// Call method sends nothing.
        /// </summary>
        private bool m_bDlgActive;

        private IntPtr m_dlgHandle;

        public IntPtr DlgHandle
        {
            set
            {
                m_dlgHandle = value;
                m_bDlgActive = true;
            }
            get
            {
                return m_dlgHandle;
            }
        }

        public OSMMapsDownloadBatchManager()
        {
            m_bDlgActive = false;
            m_MainLoopBreak = 0;
        }

        /// <summary>
        /// Each Call method forwards one fixed message number, with its arguments, to the dialog.
        /// </summary>
        public void CallStepStatsRefresh()
        {
            if (m_bDlgActive == true)
            {
                SendMessage(DlgHandle, 1126, 0, 0);
            }
        }

        public void CallBatchDone()
        {
            if (m_bDlgActive == true)
                SendMessage(DlgHandle, 1140, 0, 0);
        }

        /// <summary>
        /// The error code travels as the first message argument: -1 for a failed download phase, -2
        /// for a failed mosaic phase, -999 for an exception escaping MainLoop.
        /// </summary>
        public void CallBatchError(Int32 errCode)
        {
            if (m_bDlgActive == true)
            {
                SendMessage(DlgHandle, 1156, errCode, 0);
            }
        }

        void CallStartDownloadMapRefresh(Int32 currPos, Int32 numPos)
        {
            if (m_bDlgActive == true)
                SendMessage(DlgHandle, 1172, currPos, numPos);
        }

        void CallStepDownloadMapRefresh(Int32 currPos, Int32 numPos)
        {
            if (m_bDlgActive == true)
                SendMessage(DlgHandle, 1173, currPos, numPos);
        }

        void CallStartOutputGenRefresh(Int32 currPos, Int32 numPos)
        {
            if (m_bDlgActive == true)
                SendMessage(DlgHandle, 1174, currPos, numPos);
        }

        void CallStepOutputGenRefresh(Int32 currPos, Int32 numPos)
        {
            if (m_bDlgActive == true)
                SendMessage(DlgHandle, 1175, currPos, numPos);
        }


        /// <summary>
        /// Set by Start to a folder ending in a separator, because every file name is built by
        /// plain concatenation.
        /// </summary>
        private string m_downloadPath;
        
        /// <summary>
        /// Returns as soon as the worker thread is running; the batch outcome arrives later through
        /// the dialog messages, not through this return value.
        /// </summary>
        public BATCH_RESULTS Start( string downloadPath, OSMMapsDownloadBatchInputRecord inpRecord)
        {
            // File names are appended to the folder, so it must end with this system's separator.
            downloadPath = downloadPath.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            if (Directory.Exists(downloadPath) == false)
            {
                return BATCH_RESULTS.DOWNLOAD_PATH_NOT_EXIST;
            }
           
            m_downloadPath = downloadPath;
            m_inpRecord = inpRecord;
            m_startDT = DateTime.Now;
            // Cleared so that a stop requested for an earlier batch does not end this one at once.
            m_MainLoopBreak = 0;

            //--- spawn thread;
            ThreadStart ts = new ThreadStart(MainLoop);
            m_thread = new Thread(ts);
            m_thread.Start();

            return BATCH_RESULTS.OK;
        }

     
        void MainLoop()
        {
            try
            {
                COORDS_PAIR cPair;
                cPair = new COORDS_PAIR();

                CallStepStatsRefresh();

                // The north-west corner gives the first tile and the south-east corner the last;
                // with tile X growing eastward and Y southward, the loops below need start X and Y
                // no larger than end X and Y.
                TileNumber startTile = OSMMapsDownloadBatchZoomHelper.WorldToTilePos(m_inpRecord.DLatLongLeft, m_inpRecord.DLatLongNorth, m_inpRecord.IZoom);
                TileNumber endTile = OSMMapsDownloadBatchZoomHelper.WorldToTilePos(m_inpRecord.DLatLongRight, m_inpRecord.DLatLongSouth, m_inpRecord.IZoom);

                if (DownloadMapTiles( m_inpRecord, m_downloadPath, startTile, endTile)==false)
                {
                    // CompareExchange with 0 as both values never changes the flag and only reads
                    // it atomically, so a stopped batch ends without an error message.
                    if (Interlocked.CompareExchange(ref m_MainLoopBreak, 0, 0) == 0)
                        CallBatchError(-1);
                    return;
                }

                if (SaveTilesToMaps( m_inpRecord, m_downloadPath, startTile, endTile) == false)
                {
                    if (Interlocked.CompareExchange(ref m_MainLoopBreak, 0, 0) == 0)
                        CallBatchError(-2);
                    return;
                }


                if (Interlocked.CompareExchange(ref m_MainLoopBreak, 0, 0) == 0)
                    CallBatchDone();

            }
            catch (System.Exception ex)
            {
                // Any exception reaching here is reported as -999, even after a stop was
                // requested.
                System.Console.WriteLine(ex.Message);
                CallBatchError(-999);
            }
            finally
            {
                // Also after an error or a stop, which leave through the returns above.
                CleanTilesFromFolder(m_downloadPath);
            }
        }

        /// <summary>
        /// Fetches the tiles column by column, redraws each onto a black tile-sized bitmap and
        /// saves it under a tile__ name. It returns false on a stop or on the first failed download
        /// or save, leaving the tiles saved so far for MainLoop's cleanup. If end is below start on
        /// either axis the loops never run and the result is true.
        /// </summary>
        bool DownloadMapTiles(OSMMapsDownloadBatchInputRecord inpRecord, string path, TileNumber startTile, TileNumber endTile)
        {

            // Tile counts are inclusive: tiles 10 to 12 give hDim 3, and with vDim 2 the progress
            // total is 6.
            Int32 hDim = endTile.X - startTile.X + 1;
            Int32 vDim = endTile.Y - startTile.Y + 1;

            CallStartDownloadMapRefresh(0, (hDim * vDim));

            StringBuilder buf = new StringBuilder();
            Int32 numPos = 0;

            try
            {
                for (int hNum = startTile.X; hNum <= endTile.X; hNum++)
                {
                    for (int vNum = startTile.Y; vNum <= endTile.Y; vNum++)
                    {
                        if (Interlocked.CompareExchange(ref m_MainLoopBreak, 0, 0) != 0)
                            return false;

                        CallStepDownloadMapRefresh(numPos, (hDim * vDim));

                        using (WebClient wb = new WebClient())
                        {
                            // The tile server refuses requests that do not name their program.
                            wb.Headers.Add(HttpRequestHeader.UserAgent, "Territory Manager");
                            buf.Length = 0;
                            buf.AppendFormat("http://a.tile.openstreetmap.org/{0}/{1}/{2}.png",
                            inpRecord.IZoom, hNum, vNum);

                            var data = wb.DownloadData(buf.ToString());

                            using (MemoryStream mem = new MemoryStream(data, 0, data.Length))
                            {
                                // Drawing the decoded tile onto a fresh black bitmap of tile size
                                // gives every saved file the same dimensions, with black behind
                                // any transparent pixels.
                                using (System.Drawing.Bitmap img = new System.Drawing.Bitmap(MAP_TILE_WIDTH, MAP_TILE_HEIGHT))
                                {
                                    System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(img);

                                    System.Drawing.Image src = System.Drawing.Image.FromStream(mem, true);


                                    gr.Clear(System.Drawing.Color.Black);
                                    gr.DrawImage(src, 0, 0);

                                    // Name pattern is tile__, the task name, then X and Y each
                                    // padded to six digits; task A with tile 12/345 gives
                                    // tile__A000012000345.png.
                                    string fileName = GetFileNameOfTile(path, inpRecord.SzTaskName, hNum, vNum);
                                    img.Save(fileName);
                                }
                            }
                        }
                        numPos++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the saved tiles back in the same column order, draws each into its grid cell on
        /// one large bitmap, then writes the TIFF, the world file and the projection file. Any
        /// exception, including a missing tile file, makes it return false.
        /// </summary>
        bool SaveTilesToMaps(OSMMapsDownloadBatchInputRecord inpRecord, string path, TileNumber startTile, TileNumber endTile)
        {

            try
            {
                Int32 hDim = endTile.X - startTile.X + 1;
                Int32 vDim = endTile.Y - startTile.Y + 1;
                Int32 mainWidth = hDim * MAP_TILE_WIDTH;
                // For 3 by 2 tiles the mosaic is 768 by 512 pixels; a zero or negative count makes
                // the Bitmap constructor throw, which the catch turns into false.
                Int32 mainHeight = vDim * MAP_TILE_HEIGHT;


                System.Drawing.Bitmap img = new System.Drawing.Bitmap(mainWidth, mainHeight);
                System.Drawing.Image src = null;
                System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(img);
                gr.Clear(System.Drawing.Color.Black);
                gr.Clear(System.Drawing.Color.Black);


                Int32 xPos = 0;
                Int32 yPos = 0;
                Int32 numH = 0;
                Int32 numV = 0;

                CallStartOutputGenRefresh(0, (hDim * vDim));

                for (int hNum = startTile.X; hNum <= endTile.X; hNum++)
                {
                    numV = 0;
                    for (int vNum = startTile.Y; vNum <= endTile.Y; vNum++)
                    {
                        if (Interlocked.CompareExchange(ref m_MainLoopBreak, 0, 0) != 0)
                            return false;

                        // Position counts column by column: at the second column and second row of
                        // a 3 by 2 grid it is 1*2+1 = 3 of 6.
                        CallStepOutputGenRefresh( (numH * vDim) + numV, (hDim * vDim));
                        src = GetTileImage(path, inpRecord.SzTaskName, hNum, vNum);

                        // numH and numV are offsets from the start tile, so the first tile lands
                        // at pixel (0,0) whatever its tile numbers.
                        xPos = numH * MAP_TILE_WIDTH;
                        yPos = numV * MAP_TILE_HEIGHT;

                        System.Drawing.Rectangle dstRect = new System.Drawing.Rectangle(xPos, yPos, MAP_TILE_WIDTH, MAP_TILE_HEIGHT);
                        gr.DrawImage(src, dstRect);

                        numV++;
                    }
                    numH++;
                }

                System.Drawing.Rectangle outRect = new System.Drawing.Rectangle(0, 0, mainWidth, mainHeight);
                // The clone rectangle covers the whole bitmap, so the saved image is a full copy
                // in the same pixel format.
                System.Drawing.Bitmap dstBitmap = img.Clone(outRect, img.PixelFormat);

                SaveMapImage(path, inpRecord.SzTaskName, ref dstBitmap);
                SaveMapParamsToTFW(path, inpRecord, startTile, endTile);
                SaveMapProjectionToTIFFPRJ(path, inpRecord);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Georeferences the mosaic from the outer corners of the tile block: the start tile's
        /// corner and the corner of tile end+1, which is the far edge of the last tile.
        /// </summary>
        void SaveMapParamsToTFW(string path, OSMMapsDownloadBatchInputRecord inpRecord, TileNumber startTile, TileNumber endTile)
        {
            TatukGIS.NDK.TGIS_CSCoordinateSystem cs4326 = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(4326);
            TatukGIS.NDK.TGIS_CSCoordinateSystem csWebMercator = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(3857);

            System.Drawing.PointF leftTop =
            OSMMapsDownloadBatchZoomHelper.TileToWorldPos(startTile.X, startTile.Y, inpRecord.IZoom);

            System.Drawing.PointF rightBottom =
                OSMMapsDownloadBatchZoomHelper.TileToWorldPos(endTile.X + 1, endTile.Y + 1, inpRecord.IZoom);

            // Both corners are converted from EPSG 4326 into Web Mercator, so the world file
            // values are in that projection's units.
            TatukGIS.NDK.TGIS_Point tgispLeftTop = csWebMercator.FromCS(cs4326, new TatukGIS.NDK.TGIS_Point(leftTop.X, leftTop.Y));
            TatukGIS.NDK.TGIS_Point tgispRightBottom = csWebMercator.FromCS(cs4326, new TatukGIS.NDK.TGIS_Point(rightBottom.X, rightBottom.Y));

            double dW = Math.Abs(tgispRightBottom.X - tgispLeftTop.X);
            double dH = Math.Abs(tgispLeftTop.Y - tgispRightBottom.Y);

            Int32 hDim = endTile.X - startTile.X + 1;
            Int32 vDim = endTile.Y - startTile.Y + 1;
            Int32 mainWidth = hDim * MAP_TILE_WIDTH;
            Int32 mainHeight = vDim * MAP_TILE_HEIGHT;

            // Pixel size is the projected extent divided by the mosaic size; 1000 units across 768
            // pixels gives about 1.302. The Y size is negative because image rows run downward
            // while northing decreases.
            double d_pixelSizeX = dW / Convert.ToDouble(mainWidth);
            double d_pixelSizeY = -dH / Convert.ToDouble(mainHeight);

            string tfwFileName = GetFileNameOfOutTFW(path, inpRecord.SzTaskName);

            // World file line order is X pixel size, two zero rotation terms, Y pixel size, then X
            // and Y of the upper-left pixel's centre. Commas are replaced because cultures that use a
            // comma as decimal separator would otherwise write numbers in another format.
            StreamWriter sw = new StreamWriter(tfwFileName);
            sw.WriteLine(d_pixelSizeX.ToString().Replace(',', '.'));
            sw.WriteLine("0");
            sw.WriteLine("0");
            sw.WriteLine(d_pixelSizeY.ToString().Replace(',', '.'));
            // Lines 5 and 6 give the centre of the upper-left pixel, half a pixel in from the corner.
            sw.WriteLine((tgispLeftTop.X + d_pixelSizeX / 2).ToString().Replace(',', '.'));
            sw.WriteLine((tgispLeftTop.Y + d_pixelSizeY / 2).ToString().Replace(',', '.'));
            sw.Close();
        }

        /// <summary>
        /// Writes the Web Mercator definition as WKT into a .tif.prj file next to the TIFF, so the
        /// projection travels with the image.
        /// </summary>
        void SaveMapProjectionToTIFFPRJ(string path, OSMMapsDownloadBatchInputRecord inpRecord)
        {
            TatukGIS.NDK.TGIS_CSCoordinateSystem csWebMercator = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(3857);

            string tifFileNamePRJ = GetFileNameOfOutTIFFPRJ(path, inpRecord.SzTaskName);

            
            StreamWriter sw = new StreamWriter(tifFileNamePRJ);
            sw.WriteLine(csWebMercator.FullWKT);
            sw.Close();
        }

        /// <summary>
        /// Collecting and waiting for finalizers first lets Image objects opened by GetTileImage
        /// release their files, since Image.FromFile keeps a file open until the image is freed;
        /// otherwise File.Delete could fail. The pattern matches every tile__ PNG in the folder,
        /// whatever task wrote it.
        /// </summary>
        protected void CleanTilesFromFolder(string path)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            string[] files = Directory.GetFiles(path, "tile__*.png");

            foreach (string file in files)
            {
                File.Delete(file);
            }
        }


        System.Drawing.Image GetTileImage(string path,string taskName, Int32 hNum, Int32 vNum)
        {
            string fileName = GetFileNameOfTile(path, taskName, hNum, vNum);
            System.Drawing.Image src = System.Drawing.Image.FromFile(fileName);
            return src;
        }

       void SaveMapImage(string path, string taskName, ref System.Drawing.Bitmap img)
        {
            string fileName = GetFileNameOfOutTIFF(path, taskName);

            // The codec is chosen by matching the format GUID, and the Compression parameter with
            // value 6 is the only encoder setting passed.
            System.Drawing.Imaging.ImageCodecInfo jpgEncoder = GetEncoder(System.Drawing.Imaging.ImageFormat.Tiff);

            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Compression;
            System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);

            System.Drawing.Imaging.EncoderParameter myEncoderParameter;

            myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, 6L);
            myEncoderParameters.Param[0] = myEncoderParameter;
            img.Save(fileName, jpgEncoder, myEncoderParameters);
        }


        System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// The path is prepended without adding a separator, so it must already end with one, as
        /// Start ensures.
        /// </summary>
        string GetOutFileName(string path, string taskName, Int32 xPos, Int32 yPos, string ext)
        {
            string fileName = path + taskName + xPos.ToString().PadLeft(6, '0') + yPos.ToString().PadLeft(6, '0') + "." + ext;
            return fileName;
        }


        string GetOutFileName(string path, string taskName, string ext)
        {
            string fileName = path + taskName + "." + ext;
            return fileName;
        }

        string GetFileNameOfTile(string path, string taskName, Int32 xPos, Int32 yPos)
        {
            return GetOutFileName(path, "tile__" + taskName, xPos, yPos, "png");
        }

        string GetFileNameOfOutTIFF(string path, string taskName)
        {
            return GetOutFileName(path, taskName, "tif");
        }

        string GetFileNameOfOutTFW(string path, string taskName)
        {
            return GetOutFileName(path, taskName, "tfw");
        }

        string GetFileNameOfOutTIFFPRJ(string path, string taskName)
        {
            // Gives name.tif.prj, which sits beside name.tif and name.tfw.
            return GetOutFileName(path, taskName, "tif.prj");
        }

        /// <summary>
        /// Raises the flag only if it is still 0, waits half a second and returns OK whether or not
        /// the worker has finished; with no live thread nothing changes.
        /// </summary>
        public BATCH_RESULTS Stop()
        {
            if (m_thread != null && m_thread.IsAlive == true)
            {
                Interlocked.CompareExchange(ref m_MainLoopBreak, 1, 0);
                System.Threading.Thread.Sleep(500);
            }
            return BATCH_RESULTS.OK;
        }

    }

}
