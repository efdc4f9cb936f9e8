/*
 * Holds application-wide settings and counters in one eagerly created instance reached through
 * Instance, and announces changes through events. Setting MapEditionMode or LeftActiveTabMode
 * raises ApplicationStateChanged, while UseGoogleMap raises RasterMapProviderChanged only when its
 * value really changes. LoadGoogleKey and SaveGoogleKey move the provider and key to and from a
 * two-line text file. Three counters implement nestable locks; the map GUI lock forwards to
 * MapAnalystGuiControl only on its first lock and its last unlock.
 */
using System;
using System.IO;
using Midavik.Framework.BusinessObjects.Interfaces;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    /// <summary>
    /// State shared by the whole application: the map edition mode, the active left tab, the
    /// working project, the raster map provider and the locks of the map GUI.
    /// </summary>
    public class ApplicationState
    {
        #region Singleton
        private static readonly ApplicationState _instance = new ApplicationState();
        public static ApplicationState Instance
        {
            get { return _instance; }
        }
        private ApplicationState()
        {
        }
        #endregion

        #region Events
        public event EventHandler ApplicationStateChanged;
        public event EventHandler RasterMapProviderChanged;
        public event EventHandler SeriesReloaded;
        public event EventHandler<ApplicationModeEventArgs> ApplicationModeChanged;
        #endregion

        #region Props
        private MapEditionMode _mapEditionMode;
        public MapEditionMode MapEditionMode
        {
            get { return _mapEditionMode; }
            // Raises ApplicationStateChanged on every set, even when the value is unchanged;
            // LeftActiveTabMode behaves the same.
            set
            {
                _mapEditionMode = value;
                OnApplicationStateChanged();
            }
        }

        private LeftActiveTabMode _leftActiveTabMode;
        public LeftActiveTabMode LeftActiveTabMode
        {
            get { return _leftActiveTabMode; }
            set
            {
                _leftActiveTabMode = value;
                OnApplicationStateChanged();
            }
        }

        public WorkingProjectInfo CurrentWorkingProjectInfo { get; set; }

        public int ActiveLevel { get; set; }

        public IMapAnalystGuiControl MapAnalystGuiControl { get; set; }

        private bool _useGoogleMap;
        /// <summary>
        /// True for Google, false for OpenStreetMap; a change raises RasterMapProviderChanged.
        /// </summary>
        public bool UseGoogleMap
        {
            get { return _useGoogleMap; }
            set
            {
                // Setting the value it already holds raises no event.
                if (_useGoogleMap == value)
                    return;
                _useGoogleMap = value;
                if (RasterMapProviderChanged != null)
                    RasterMapProviderChanged(this, EventArgs.Empty);
            }
        }

        public string MapGoogleKey { get; set; }
        #endregion

        #region Raster map settings file
        /// <summary>
        /// The file holds the provider ("google" or "osm") on its first line and the Google key on
        /// the second; a missing file leaves OpenStreetMap without a key.
        /// </summary>
        public void LoadGoogleKey(string path)
        {
            if (!File.Exists(path))
                return;
            // Example: the lines "google" and " K1 " give the key "K1" and Google, while a single
            // line "osm" gives an empty key and OpenStreetMap. The match is exact after trimming,
            // so "Google" selects OpenStreetMap.
            string[] lines = File.ReadAllLines(path);
            MapGoogleKey = lines.Length > 1 ? lines[1].Trim() : string.Empty;
            // The key is set before the provider, so RasterMapProviderChanged handlers already see
            // the new key.
            UseGoogleMap = lines.Length > 0 && lines[0].Trim() == "google";
        }

        public void SaveGoogleKey(string path)
        {
            // A null key is written as an empty second line, which LoadGoogleKey reads back as an
            // empty key.
            File.WriteAllLines(path, new[] { UseGoogleMap ? "google" : "osm", MapGoogleKey ?? string.Empty });
        }
        #endregion

        #region Locks
        private int _mapGuiLocks;
        public void LockMapGui()
        {
            // Only the first lock and the matching last unlock reach the control, so Lock, Lock,
            // Unlock, Unlock calls Lock once and Unlock once. Calls must be paired: an extra
            // Unlock leaves the count below zero, and the next Lock then no longer reaches the
            // control.
            if (_mapGuiLocks++ == 0 && MapAnalystGuiControl != null)
                MapAnalystGuiControl.Lock();
        }
        public void UnlockMapGui()
        {
            if (--_mapGuiLocks == 0 && MapAnalystGuiControl != null)
                MapAnalystGuiControl.Unlock();
        }

        private int _changeZoomLocks;
        public bool ChangeZoomLock
        {
            // True while any LockChangeZoom call is unmatched; nothing is forwarded, so callers
            // read this flag. LayerPropertyChangedLock works the same way.
            get { return _changeZoomLocks > 0; }
        }
        public void LockChangeZoom()
        {
            _changeZoomLocks++;
        }
        public void UnlockChangeZoom()
        {
            _changeZoomLocks--;
        }

        private int _layerPropertyChangedLocks;
        public bool LayerPropertyChangedLock
        {
            get { return _layerPropertyChangedLocks > 0; }
        }
        public void LockLayerPropertyChanged()
        {
            _layerPropertyChangedLocks++;
        }
        public void UnlocLayerPropertyChanged()
        {
            _layerPropertyChangedLocks--;
        }
        #endregion

        #region Notifications
        public void NotifyApplicationModeChanged(string applicationMode)
        {
            if (ApplicationModeChanged != null)
                ApplicationModeChanged(this, new ApplicationModeEventArgs(applicationMode));
        }

        public void NotifySeriesReloaded(object sender)
        {
            // The given sender is passed on to handlers, not this instance.
            if (SeriesReloaded != null)
                SeriesReloaded(sender, EventArgs.Empty);
        }

        private void OnApplicationStateChanged()
        {
            if (ApplicationStateChanged != null)
                ApplicationStateChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
