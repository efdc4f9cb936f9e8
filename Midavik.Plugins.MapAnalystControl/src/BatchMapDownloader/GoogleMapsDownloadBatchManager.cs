/*
 * Runs a batch map download on a worker thread. Start checks the target folder, stores the input
 * record and launches MainLoop. MainLoop works out the area's pixel size at the chosen zoom,
 * splits it into a grid of tiles no larger than 482x482 px, and fetches each tile from the Google
 * Static Maps API into a temporary file. It then stitches the tiles into one uncompressed TIFF and
 * writes a world file and a projection file beside it. Progress, completion and error codes go to
 * a dialog window, but only after DlgHandle has been set. Stop raises a shared flag that both tile
 * loops poll, and temporary tiles are deleted whenever MainLoop ends.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using static Midavik.Plugins.MapAnalystControl.BatchMapDownloader.BatchMessageSender;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    /// <summary>
    /// Class that have static methods and event for batch download
    /// </summary>
    /// <remarks>
    /// Information: 
    /// This process will take the coordinates of left high corner,
    /// and map zoom and with this information from Google creates map in full precision
    /// </remarks>
    /// <example>
    /// http://code.google.com/apis/maps/documentation/staticmaps/#Satellite
    /// http://code.google.com/intl/en-EN/apis/maps/documentation/staticmaps/#Introduction
    /// http://code.google.com/intl/en/apis/maps/documentation/staticmaps/
    /// http://code.google.com/intl/pl/apis/maps/documentation/staticmaps/
    /// 
    /// Hybrid, both Roadmap and Satellite layers.
    /// satellite	Satellite imagery.
    /// roadmap	Standard roadmap imagery as normally shown on the Google Maps website. If no maptype value is specified, the Google Static Maps API serves roadmap tiles by default.
    /// terrain	Terrain imagery.
    /// </example>
    class GoogleMapsDownloadBatchManager
    {
        /// <summary>
        /// False until DlgHandle is assigned, and every Call* method checks it before sending
        /// anything.
        /// </summary>
        bool m_bDlgActive;
        IntPtr m_dlgHandle;

        /// <summary>
        /// Full tile size in pixels. Only the last column and the last row can be narrower, holding
        /// the remainder of the area's size.
        /// </summary>
        public const int MAP_TILE_WIDTH = 482;
        public const int MAP_TILE_HEIGHT = 482;

        /// <summary>
        /// Requested on top of each tile's height. DownloadMapTiles shifts the request centre down
        /// by half of it and draws the response into a bitmap only as tall as the tile, so these
        /// bottom rows of the response are dropped.
        /// </summary>
        public const int MAP_TILE_ADD_BOTTOM_MARGIN = 30; // + 30 px to get correct key, because of Google key

    
        Thread m_thread;
        /// <summary>
        /// 0 while a run proceeds. Stop sets it to 1, both tile loops check it before each tile,
        /// and MainLoop then skips its error and done messages.
        /// </summary>
        int m_MainLoopBreak = 0;

        string m_downloadPath = null;
        GoogleMapsDownloadBatchInputRecord m_inpRecord = null;


        DateTime m_startDT;

        /// <summary>
        /// Filled by GetMapCoords after stitching, and zeroed by Start, so these fields read 0
        /// until a run reaches that step.
        /// </summary>
        double m_dLatLongBoxTop = 0;
        double m_dLatLongBoxBottom = 0;
        double m_dLatLongBoxRight = 0;
        double m_dLatLongBoxLeft = 0;
        
        public double LatLongBoxNorth { get { return m_dLatLongBoxTop; } }
        public double LatLongBoxSouth { get { return m_dLatLongBoxBottom; } }
        public double LatLongBoxEast { get { return m_dLatLongBoxRight; } }
        public double LatLongBoxWest { get { return m_dLatLongBoxLeft; } }

        /// <summary>
        /// Setting the handle turns notifications on. SendMessage (BatchMessageSender) queues each
        /// message to the dialog's thread and returns at once.
        /// </summary>
        public IntPtr DlgHandle
        {
            get { return m_dlgHandle; }
            set
            {
                m_dlgHandle = value;
                m_bDlgActive = true;
            }
        }

        public GoogleMapsDownloadBatchManager()
        {
            m_bDlgActive = false;
        }

        #region MESSAGES
        /// <summary>
        /// Each Call* method sends a message id and two integers. The start and step variants pass
        /// the current position and the total count, and CallBatchError passes the error code.
        /// </summary>
        public void CallStepStatsRefresh()
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_BATCH_STEP, 0, 0);
        }

        public void CallBatchDone()
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_BATCH_DONE, 0, 0);
        }

        public void CallBatchError(int errCode)
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_BATCH_ERROR, errCode, 0);
        }

        void CallStartDownloadMapRefresh(int currPos, int numPos)
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_TASK_START_MAP_DOWNLOAD, currPos, numPos);
        }

        void CallStepDownloadMapRefresh(int currPos, int numPos)
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_TASK_STEP_MAP_DOWNLOAD, currPos, numPos);
        }

        void CallStartOutputGenRefresh(int currPos, int numPos)
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_TASK_START_OUTPUT_GEN, currPos, numPos);
        }

        void CallStepOutputGenRefresh(int currPos, int numPos)
        {
            if (m_bDlgActive == true) SendMessage(DlgHandle, (int)BatchMessages.GEO_MSG_TASK_STEP_OUTPUT_GEN, currPos, numPos);
        }

        #endregion //MESSAGES


        /// <summary>
        /// Returns DOWNLOAD_PATH_NOT_EXIST without starting a thread when the folder is missing.
        /// Otherwise it returns OK as soon as the worker starts, and the outcome arrives later only
        /// as messages.
        /// </summary>
        public BATCH_RESULTS Start(string downloadPath, GoogleMapsDownloadBatchInputRecord inpRecord)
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

            // Clears a flag left by an earlier Stop, which would otherwise end the new run at its
            // first tile.
            m_MainLoopBreak = 0;

            m_dLatLongBoxTop = 0;
            m_dLatLongBoxBottom = 0;
            m_dLatLongBoxRight = 0;
            m_dLatLongBoxLeft = 0;

            ThreadStart thrdStart = new ThreadStart(this.MainLoop);
            m_thread = new Thread(thrdStart);
            m_thread.Start();
            return BATCH_RESULTS.OK;
        }

        /// <summary>
        /// Main Loop - GO
        /// </summary>
        void MainLoop()
        {
            try
            {
                COORDS_PAIR coordsDim = new COORDS_PAIR();

                CallStepStatsRefresh();

                // Error codes sent from here: -2 for a failed size calculation or a failed stitch,
                // -1 for a failed download, and -999 for an exception in this method.
                if (GetMapTilesArrayDim(m_inpRecord, ref coordsDim) == false)
                {
                    CallBatchError(-2);
                    return;
                }

                // The pair is reused for pixel sizes: the longtitude field holds the width and the
                // latitude field holds the height. Convert.ToInt32 rounds to the nearest integer.
                int imgH = Convert.ToInt32(coordsDim.longtitude);
                int imgV = Convert.ToInt32(coordsDim.latitude);

                // Example: a width of 1000 px gives 1000/482 = 2 columns with 1000 - 964 = 36 px
                // left over, so the grid grows to 3 columns and the last one is 36 px wide. A
                // width of 964 gives exactly 2 columns.
                int arrHTilesDim = imgH / GoogleMapsDownloadBatchManager.MAP_TILE_WIDTH;   // Number of horizontal tiles
                int arrVTilesDim = imgV / GoogleMapsDownloadBatchManager.MAP_TILE_HEIGHT;  // Number of vertical tiles

                int lastHTilePx = imgH - (arrHTilesDim * GoogleMapsDownloadBatchManager.MAP_TILE_WIDTH); // Pixels that have last tile off row
                int lastVTilePx = imgV - (arrVTilesDim * GoogleMapsDownloadBatchManager.MAP_TILE_HEIGHT); // Pixels that have last tile off column
                if (lastHTilePx > 0) arrHTilesDim++;
                if (lastVTilePx > 0) arrVTilesDim++;


                // DOWNLOAD, base info for generating map
                if (DownloadMapTiles(m_inpRecord, m_downloadPath, arrHTilesDim, arrVTilesDim, lastHTilePx, lastVTilePx) == false)
                {
                    // After Stop, a failed step ends the run without sending an error, because the
                    // flag tells a stop apart from a real failure.
                    if (m_MainLoopBreak == 0) CallBatchError(-1);
                    return;
                }

                if (SaveTilesToMaps(m_inpRecord, this.m_downloadPath, arrHTilesDim, arrVTilesDim, lastHTilePx, lastVTilePx) == false)
                {
                    if (m_MainLoopBreak == 0) CallBatchError(-2);
                    return;
                }

                if (m_MainLoopBreak == 0) CallBatchDone();
            }
            catch (Exception exc)
            {
                // Unlike the returns above, this path sends -999 even when Stop was called.
                Console.WriteLine(exc.Message);
                CallBatchError(-999);
            }
            finally
            {
                // Also after an error or a stop, which leave through the returns above.
                CleanTilesFromFolder(m_downloadPath);
            }
        }


        
        /// <summary>
        /// Passes the left, north, right and south edges and the zoom to GetAreaPixSize, which
        /// writes the area's pixel size into retPair. Returns false when that call does.
        /// </summary>
        bool GetMapTilesArrayDim(GoogleMapsDownloadBatchInputRecord inpRecord, ref COORDS_PAIR retPair)
        {
            GoogleMapsCalc gmCalc = new GoogleMapsCalc();

            if (gmCalc.GetAreaPixSize(ref retPair, (inpRecord.DLatLongLeft), (inpRecord.DLatLongNorth),
                                                            (inpRecord.DLatLongRight), (inpRecord.DLatLongSouth), inpRecord.IZoom) == false) return false;
            return true;
        }

        /// <summary>
        /// Walks the grid column by column (i is the column, j the row) and saves each tile under a
        /// name built from its column and row. Returns false on a stop or on any exception, which
        /// abandons the remaining tiles.
        /// </summary>
        bool DownloadMapTiles(GoogleMapsDownloadBatchInputRecord inpRecord, string path, int tilesHNum, int tilesVNum, int lastHTilePx, int lastVTilePx)
        {
            double dLatLongLeft = inpRecord.DLatLongLeft;
            double dLatLongTop = inpRecord.DLatLongNorth;
            int iZoom = inpRecord.IZoom;

            int iWidth = MAP_TILE_WIDTH;
            int iHeight = MAP_TILE_HEIGHT;

            int iAddBottomMargin = MAP_TILE_ADD_BOTTOM_MARGIN;
            // Keeps the margin even so that iAddBottomMargin / 2 is exact. With 30 nothing
            // changes.
            if (iAddBottomMargin % 2 != 0) iAddBottomMargin++;

            // Refuses to make any request if a tile, margin included, would be wider or taller
            // than 512 px.
            if (iWidth > 512) return false;
            if ((iHeight + iAddBottomMargin) > 512) return false;


            double dTempDLong = 0;
            double dTempDLat = 0;

            COORDS_PAIR crdPair = new COORDS_PAIR();

            StringBuilder szSB = new StringBuilder();
            CallStartDownloadMapRefresh(0, (tilesHNum * tilesVNum));
            try
            {
                GoogleMapsCalc gmCalc = new GoogleMapsCalc();

                for (int i = 0; i < tilesHNum; i++)
                {
                    for (int j = 0; j < tilesVNum; j++)
                    {
                        if (m_MainLoopBreak != 0) return false;

                        // Only the last column or row uses the remainder size, and only when that
                        // remainder is non-zero.
                        if ((lastHTilePx > 0) && (i == (tilesHNum - 1))) iWidth = lastHTilePx;
                        else iWidth = MAP_TILE_WIDTH;

                        if ((lastVTilePx > 0) && (j == (tilesVNum - 1))) iHeight = lastVTilePx;
                        else iHeight = MAP_TILE_HEIGHT;

                        // The position counts down each column first. In a 3x2 grid, tile (2,1)
                        // reports 2*2+1 = 5 of 6.
                        CallStepDownloadMapRefresh((i * tilesVNum + j), (tilesHNum * tilesVNum));

                        // Pixel offset of the tile's request centre from the box's top-left corner
                        // at this zoom. Full tile (1,0) gives x = 241+482 = 723 and y = 241+15 =
                        // 256. The offset is converted into the longitude and latitude used as the
                        // centre.
                        gmCalc.LLPixShift(ref crdPair, dLatLongLeft, dLatLongTop, iZoom, (iWidth / 2) + (MAP_TILE_WIDTH * i), (iHeight / 2) + (iAddBottomMargin / 2) + (MAP_TILE_HEIGHT * j));

                        dTempDLong = crdPair.longtitude;
                        dTempDLat = crdPair.latitude;
                        // Wraps the centre across the ±180 meridian, so 190 becomes -170 and -185
                        // becomes 175.
                        if (dTempDLong > 180) dTempDLong = -180 + (dTempDLong - 180);
                        if (dTempDLong < -180) dTempDLong = 180 + (dTempDLong + 180);

                        using (WebClient webClient=new WebClient() )
                        {
                            szSB.Length = 0;
                            szSB.Append("http://maps.googleapis.com/maps/api/staticmap");
                            // double.ToString follows the current culture, so a decimal comma is
                            // turned into the point the URL needs.
                            szSB.Append("?center="); szSB.Append((dTempDLat.ToString().Replace(',', '.')));
                            szSB.Append(","); szSB.Append((dTempDLong.ToString().Replace(',', '.')));
                            szSB.Append("&zoom="); szSB.Append(iZoom);
                            szSB.Append("&size="); szSB.Append(iWidth); szSB.Append("x"); szSB.Append(iHeight + iAddBottomMargin);
                            // The map type comes from a shared layer manager, and its name is
                            // lowercased for the URL, so Roadmap becomes roadmap.
                            szSB.AppendFormat("&maptype={0}", PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.GoogleMapType.ToString().ToLower());

                            // Labels are hidden only for non-roadmap types when the layer manager
                            // says labels are off. Roadmap tiles always keep their labels.
                            if (PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.GoogleMapType != PribeTia.Framework.LayerDataLib.XsdImpl.GoogleMapTypeType.Roadmap
                                && !PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.ShowGoogleMapLabels)
                                szSB.Append("&style=feature:all|element:labels|visibility:off");

                            // The key parameter is added only when the record holds a non-empty
                            // key.
                            if (String.IsNullOrEmpty(inpRecord.SzGoogleKey) == false)
                            {
                                szSB.AppendFormat("&key={0}", inpRecord.SzGoogleKey);
                            }

                            szSB.Append("&sensor=false");
                            // DownloadData throws on an HTTP error, and the catch below turns that
                            // into false, which ends the whole batch.
                            byte[] byteJpg = webClient.DownloadData(szSB.ToString());

                            using (MemoryStream streamJpg = new MemoryStream(byteJpg, 0, byteJpg.Length))
                            {
                                // The bitmap is exactly the tile size, so drawing the taller
                                // response at (0,0) drops the margin rows. The black clear fills
                                // anything the response does not cover.
                                using (Bitmap mytemp = new Bitmap(iWidth, iHeight))
                                {
                                    Graphics g2 = Graphics.FromImage(mytemp); //declaring a new graphics object equal to the current image

                                    Image x2 = Image.FromStream(streamJpg, true); //creates an image from the memorystream

                                    g2.Clear(Color.Black);
                                    g2.DrawImage(x2, 0, 0); //adds the image above to our new image object.

                                    // Save the tile image

                                    string szFileName = GetFileNameOfTile(path, inpRecord.SzTaskName, i, j);
                                    // Saved under the "tile__" prefix. SaveTilesToMaps reads the
                                    // file back by the same column and row, and
                                    // CleanTilesFromFolder deletes it.
                                    mytemp.Save(szFileName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Tiles already saved stay on disk until MainLoop's cleanup.
                Console.WriteLine(exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the saved tiles back in the same column-by-column order and draws each at its grid
        /// position on one output bitmap. It then writes the TIFF, fills the box fields, and writes
        /// the world file and the projection file. Any exception returns false.
        /// </summary>
        bool SaveTilesToMaps(GoogleMapsDownloadBatchInputRecord inpRecord, string path, int tilHNum, int tilVNum, int lastHTilePx, int lastVTilePx)
        {
            if (tilHNum < 0) return false;
            if (tilVNum < 0) return false;

            try
            {
                int iWidth = MAP_TILE_WIDTH;
                int iHeight = MAP_TILE_HEIGHT;

                int x = tilHNum;
                int y = tilVNum;

                // Correct last horizontal and vertical tile
                int finalWidth, finalHeight;

                // Matches the pixel size found in MainLoop. With 3 columns and a 36 px remainder,
                // the width is 2*482 + 36 = 1000.
                finalWidth = lastHTilePx > 0 ? (x - 1) * iWidth + lastHTilePx : x * iWidth;
                finalHeight = lastVTilePx > 0 ? (y - 1) * iHeight + lastVTilePx : y * iHeight;

                Bitmap outImage = new Bitmap(finalWidth, finalHeight);
                Image currImage = null;

                Graphics g1 = Graphics.FromImage(outImage); //declaring a new graphics object equal to the current image

                g1.Clear(Color.Black);

                g1.Clear(Color.Black);

                int hMax = x;
                int vMax = y;

                int currX = 0;
                int currY = 0;

                CallStartOutputGenRefresh(0, (x * y));
                for (int i = 0; i < hMax; i++)
                {
                    for (int j = 0; j < vMax; j++)
                    {
                        if (m_MainLoopBreak != 0) return false;

                        // Same position scheme as the download loop: i * y + j of x * y.
                        CallStepOutputGenRefresh((i * y + j), (x * y));


                        // Get image and add to bigger one
                        currImage = GetTileImage(path, inpRecord.SzTaskName, i, j);

                        currX = i * iWidth;
                        currY = j * iHeight;


                        // Destination rectangle at the tile's grid origin, sized like the saved
                        // tile. Edge tiles use the remainder, so no tile is scaled.
                        Rectangle destRect = new Rectangle(currX, currY, ((lastHTilePx > 0) && (i == (hMax - 1))) ? lastHTilePx : iWidth, ((lastVTilePx > 0) && (j == (vMax - 1))) ? lastVTilePx : iHeight);
                        g1.DrawImage(currImage, destRect); //adds the image above to our new image object.
                    }
                }

                // The crop covers the whole output bitmap, so Clone gives a full copy of it.
                Rectangle crop = new Rectangle(0, 0, finalWidth, finalHeight);

                // create a copy of the image that have  only portion with region
                Bitmap target = outImage.Clone(crop, outImage.PixelFormat);

                // SAVING IMG
                SaveMapImage(path, inpRecord.SzTaskName, ref target);

                // World file
                // http://resources.esri.com/help/9.3/arcgisengine/java/gp_toolref/geoprocessing_tools/world_file.htm
                GetMapCoords(inpRecord, finalWidth, finalHeight); // Fill boxCoords, needed for save data to file

                // Must run after GetMapCoords, because the world file is computed from the box
                // fields that call has just filled.
                SaveMapParamsToTFW(path, inpRecord, finalWidth, finalHeight); // create world file

                SaveMapProjectionToTIFFPRJ(path, inpRecord);

            }
            catch (Exception exc)
            {
                // A missing or unreadable tile file lands here and returns false, which MainLoop
                // reports as -2.
                Console.WriteLine(exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the box corners from EPSG:4326 degrees to EPSG:3857 metres and divides the
        /// extent by the image size to get the pixel size. For example, 50,000 m across 1000 px
        /// gives 50 m per pixel. It then writes the six world-file lines to &lt;task&gt;.tfw.
        /// </summary>
        void SaveMapParamsToTFW(string path, GoogleMapsDownloadBatchInputRecord inpRecord, int mapWidth, int mapHeight)
        {
            // http://resources.esri.com/help/9.3/arcgisengine/java/gp_toolref/geoprocessing_tools/world_file.htm
            // http://www.maptiler.org/google-maps-coordinates-tile-bounds-projection/

            TatukGIS.NDK.TGIS_CSCoordinateSystem proj4326 = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(4326);
            TatukGIS.NDK.TGIS_CSCoordinateSystem proj3857 = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(3857);

            // Points are built with X as the longitude and Y as the latitude.
            TatukGIS.NDK.TGIS_Point pntTopLeftM = proj3857.FromCS(proj4326, new TatukGIS.NDK.TGIS_Point(m_dLatLongBoxLeft, m_dLatLongBoxTop));
            TatukGIS.NDK.TGIS_Point pntBotRightM = proj3857.FromCS(proj4326, new TatukGIS.NDK.TGIS_Point(m_dLatLongBoxRight, m_dLatLongBoxBottom));

            double dMapWidth = Math.Abs(pntBotRightM.X - pntTopLeftM.X);
            double dMapHeight = Math.Abs(pntTopLeftM.Y - pntBotRightM.Y);

            double dPixWidth = dMapWidth / Convert.ToDouble(mapWidth);
            // Negative because image rows run downward while northings decrease.
            double dPixHeight = -(dMapHeight / Convert.ToDouble(mapHeight));

            string szTempStr;

            // 1: pixel X
            // 2: colunm transform (usually 0)
            // 3: row transform (usually 0)
            // 4: pixel Y
            // 5: east coordinate of the upper left hand pixel of the image
            // 6: north coordinate of the upper left hand pixel of the image,

            string szFileName = GetFileNameOfOutTFW(path, inpRecord.SzTaskName);
            StreamWriter mapsParaFile = new StreamWriter(szFileName);
            // Written with a decimal point whatever the current culture.
            szTempStr = dPixWidth.ToString().Replace(',', '.');
            mapsParaFile.WriteLine(szTempStr);
            mapsParaFile.WriteLine("0");
            mapsParaFile.WriteLine("0");
            szTempStr = dPixHeight.ToString().Replace(',', '.');
            mapsParaFile.WriteLine(szTempStr);
            // Lines 5 and 6 give the centre of the upper-left pixel, half a pixel in from the corner.
            szTempStr = (pntTopLeftM.X + dPixWidth / 2).ToString().Replace(',', '.');
            mapsParaFile.WriteLine(szTempStr);
            szTempStr = (pntTopLeftM.Y + dPixHeight / 2).ToString().Replace(',', '.');
            mapsParaFile.WriteLine(szTempStr);
            mapsParaFile.Close();
        }


        /// <summary>
        /// Writes the full WKT of EPSG:3857 as a single line to &lt;task&gt;.tif.prj, matching the
        /// metres used in the world file.
        /// </summary>
        void SaveMapProjectionToTIFFPRJ(string path, GoogleMapsDownloadBatchInputRecord inpRecord)
        {
            TatukGIS.NDK.TGIS_CSCoordinateSystem proj3857 = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(3857);

            // FORMAT: as WKT string 
            string szFileName = GetFileNameOfOutTIFFPRJ(path, inpRecord.SzTaskName);
            StreamWriter prjFile = new StreamWriter(szFileName);
            prjFile.WriteLine(proj3857.FullWKT);
            prjFile.Close();

        }



        /// <summary>
        /// Clean up tiles from folder
        /// </summary>
        protected void CleanTilesFromFolder(string path)
        {
            // Forces finalizers to run so that the tile Images opened with Image.FromFile (which
            // holds the file until disposed) release their files before deletion.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // The pattern is not tied to a task name, so it removes every "tile__" PNG in the
            // folder, including those left by other tasks. Output files never match it.
            string[] fileArray = Directory.GetFiles(path, "tile__*.png");

            foreach (string file in fileArray)
            {
                File.Delete(file);
            }

        }




        #region IMAGE_RW
        /// <summary>
        /// Image.FromFile keeps the file open for as long as the returned Image exists.
        /// </summary>
        Image GetTileImage(string path, string taskName, int hNum, int vNum)
        {
            string szFileName = GetFileNameOfTile(path, taskName, hNum, vNum);

            Image imgRes = Image.FromFile(szFileName);
            return imgRes;
        }

        void SaveMapImage(string path, string taskName, ref Bitmap img)
        {
            string szFileName = GetFileNameOfOutTIFF(path, taskName);

            ImageCodecInfo myImageCodecInfo;
            System.Drawing.Imaging.Encoder myEncoder;
            EncoderParameter myEncoderParameter;
            EncoderParameters myEncoderParameters;

            // The TIFF is written with compression explicitly set to none.
            myImageCodecInfo = GetEncoder(ImageFormat.Tiff);
            myEncoder = System.Drawing.Imaging.Encoder.Compression;
            myEncoderParameters = new EncoderParameters(1);

            myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.CompressionNone);
            myEncoderParameters.Param[0] = myEncoderParameter;

            img.Save(szFileName, myImageCodecInfo, myEncoderParameters);  // Save the tiff image with arguments
        }

        /// <summary>
        /// Returns the first codec whose FormatID matches the format's Guid, or null when none
        /// matches.
        /// </summary>
        ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
        #endregion //IMAGE_RW


        /// <summary>
        /// Converts pixel offsets (0,0) and (mapWidth, mapHeight) from the record's top-left corner
        /// into coordinates. This sets the box to the outer edges of the stitched image, with no
        /// bottom margin applied.
        /// </summary>
        void GetMapCoords(GoogleMapsDownloadBatchInputRecord inpRecord, int mapWidth, int mapHeight)
        {
            COORDS_PAIR crdPair01 = new COORDS_PAIR();
            COORDS_PAIR crdPair02 = new COORDS_PAIR();

            GoogleMapsCalc gmCalc = new GoogleMapsCalc();

            gmCalc.LLPixShift(ref crdPair01, inpRecord.DLatLongLeft, inpRecord.DLatLongNorth, inpRecord.IZoom, 0, 0);
            gmCalc.LLPixShift(ref crdPair02, inpRecord.DLatLongLeft, inpRecord.DLatLongNorth, inpRecord.IZoom, mapWidth, mapHeight);

            m_dLatLongBoxLeft = crdPair01.longtitude;
            m_dLatLongBoxTop = crdPair01.latitude;

            m_dLatLongBoxRight = crdPair02.longtitude;
            m_dLatLongBoxBottom = crdPair02.latitude;
        }

        string GetOutFileName(string path, string taskName, int xPos, int yPos, string ext)
        {
            // Pads the column and row to three digits each, so task "A" with column 2 and row 14
            // becomes "tile__A002014.png". Values from 1000 upward produce longer names.
            string szFileName = path + taskName + xPos.ToString().PadLeft(3, '0') + yPos.ToString().PadLeft(3, '0') + "." + ext;
            return szFileName;
        }

        string GetOutFileName(string path, string taskName, string ext)
        {
            string szFileName = path + taskName + "." + ext;
            return szFileName;
        }

        string GetFileNameOfTile(string path, string taskName, int xPos, int yPos)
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
            return GetOutFileName(path, taskName, "tif.prj");
        }

        /// <summary>
        /// Sets the flag and waits a fixed 500 ms without joining the thread, so the worker can
        /// still be finishing a download or the cleanup when this returns. It always returns OK.
        /// </summary>
        public BATCH_RESULTS Stop()
        {

            if ((m_thread != null) && (m_thread.IsAlive == true))
            {
                m_MainLoopBreak = 1;    // Break main in loop, notify it to finish thred
                Thread.Sleep(500);
            }

            return BATCH_RESULTS.OK;
        }
    }
}
