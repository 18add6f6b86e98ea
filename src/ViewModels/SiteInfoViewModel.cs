/*
 * View model for a site's location panel: it geocodes the site address through the Google
 * Geocoding service, stores the latitude and longitude on SiteInfo and shows a static Google map
 * centred there. Editing the address on SiteInfo saves it to ApplicationData at once,
 * UpdateMapCommand runs geocoding when an address is present, and setting MapType, ZoomLevel or
 * CurrentPosition redraws the map through RefreshMap. The constructor restores the last address
 * and geocodes it straight away when it is not empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Google.Api.Maps.Service;
using Google.Api.Maps.Service.Geocoding;
using Google.Api.Maps.Service.StaticMaps;
using NodaTime;
using dorroTix.Commands;
using dorroTix.Models;

namespace dorroTix.ViewModels
{
    using dorroTix.Properties;

    public class SiteInfoViewModel : ViewModelBase
    {
        public const string DefaultMapSize = "600x600";
        public const int DefaultZoom = 12;

        private MapTypes m_mapTypes = MapTypes.Terrain;
        private GeographicPosition m_currentPosition;
        private BitmapImage m_mapImage;
        private string m_mapSize;
        /// <summary>
        /// Fallback size used while MapSize is null.
        /// </summary>
        private string m_mapSizeString = DefaultMapSize;
        private int m_zoomLevel = DefaultZoom;
        private ICommand m_updateMapCommand;
        private SiteInfo m_siteInfo = new SiteInfo();

        public ApplicationData AppData { get; set; }

        public MapTypes MapType
        {
            get { return m_mapTypes; }
            set
            {
                if (m_mapTypes == value)
                {
                    return;
                }

                m_mapTypes = value;
                OnPropertyChanged("MapType");

                RefreshMap();
            }
        }

        public int ZoomLevel
        {
            get { return m_zoomLevel; }
            set
            {
                if (m_zoomLevel == value)
                {
                    return;
                }

                m_zoomLevel = value;
                OnPropertyChanged("ZoomLevel");

                RefreshMap();
            }
        }

        public GeographicPosition CurrentPosition
        {
            get { return m_currentPosition; }
            set
            {
                if (m_currentPosition == value)
                {
                    return;
                }

                m_currentPosition = value;
                OnPropertyChanged("CurrentPosition");

                RefreshMap();
            }
        }

        public BitmapImage MapImage
        {
            get { return m_mapImage; }
            set
            {
                if (m_mapImage == value)
                {
                    return;
                }

                m_mapImage = value;
                OnPropertyChanged("MapImage");
            }
        }

        public string MapSize
        {
            get { return m_mapSize; }
            set
            {
                if (m_mapSize == value)
                {
                    return;
                }

                m_mapSize = value;
                OnPropertyChanged("MapSize");
            }
        }

        public SiteInfo SiteInfo
        {
            get { return m_siteInfo; }
            set
            {
                if (m_siteInfo == value)
                {
                    return;
                }

                m_siteInfo = value;
                OnPropertyChanged("SiteInfo");
            }
        }

        public ICommand UpdateMapCommand
        {
            get
            {
                // Created on first read and reused afterwards; the command is enabled only while
                // CanUpdateMap is true.
                return m_updateMapCommand ??
                       (m_updateMapCommand =
                        new RelayCommand(param => UpdateMap(),
                                         param => CanUpdateMap()));
            }
        }

        public SiteInfoViewModel(ApplicationData appData)
        {
            AppData = appData;
            m_siteInfo.Address = AppData.LastAddress;

            // Subscribed after the stored address is copied in, so restoring it at start-up does
            // not save it straight back.
            m_siteInfo.PropertyChanged += SiteInfoPropertyChanged;

            if (CanUpdateMap())
            {
                UpdateMap();
            }
        }

        private void SiteInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Address")
            {
                SaveLastAddress();
            }
        }

        /// <summary>
        /// Returns whether the map can be updated. The basic requirement is that the address is not empty.
        /// </summary>
        private bool CanUpdateMap()
        {
            return m_siteInfo != null && !string.IsNullOrEmpty(m_siteInfo.Address);
        }

        private void UpdateMap()
        {
            UpdateCurrentLocation();

        }

        private void UpdateCurrentLocation()
        {
            // reset data
            CurrentPosition = null;

            if (m_siteInfo == null)
            {
                return;
            }

            var request = new GeocodingRequest();
            request.Address = SiteInfo.Address;
            request.Sensor = "false";

            try
            {
                // Synchronous call: the caller waits for the service's answer.
                GeocodingResponse response = GeocodingService.GetResponse(request);

                // Any status other than Ok leaves CurrentPosition null and shows no message; on
                // success only the first result is used.
                if (response.Status == ServiceResponseStatus.Ok)
                {
                    GeocodingResult gResult = response.Results.First();
                    CurrentPosition = gResult.Geometry.Location;

                    // CurrentPosition is set first so the map redraws at the new point; SiteInfo
                    // keeps a copy of the coordinates for later fallback.
                    SiteInfo.Latitude = CurrentPosition.Latitude;
                    SiteInfo.Longitude = CurrentPosition.Longitude;
                }
            }
            catch (Exception)
            {
                // reset data
                CurrentPosition = null;

                MessageBox.Show("Unable to Google Geocoding Service", "VEMET",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prefers the geocoded position, then SiteInfo's stored coordinates, and clears the image
        /// only when both are missing.
        /// </summary>
        public void RefreshMap()
        {
            if (m_currentPosition != null)
            {
                RefreshMap(m_currentPosition.Latitude, m_currentPosition.Longitude);
            }
            else if (m_siteInfo != null)
            {
                RefreshMap(m_siteInfo.Latitude, m_siteInfo.Longitude);
            }
            else
            {
                MapImage = null;
            }
        }

        public void RefreshMap(double latitude, double longitude)
        {
            var map = new StaticMap();
            // Written with a dot as the decimal point, as "1.5,2.5", whatever the culture.
            map.Center = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
            // The "0" format writes the zoom as a whole number, e.g. 12 becomes "12".
            map.Zoom = m_zoomLevel.ToString("0");
            map.Size = m_mapSize ?? m_mapSizeString;
            // Places a single marker at the map centre.
            map.Markers = map.Center;
            // The enum name is lowercased, e.g. Terrain becomes "terrain".
            map.MapType = MapType.ToString().ToLower();
            map.Sensor = "false";

            var img = new BitmapImage();
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.Default;
            img.UriSource = map.ToUri();
            // Attached before EndInit so a failed download of the map URL reaches
            // img_DownloadFailed and shows its message.
            img.DownloadFailed += img_DownloadFailed;
            img.EndInit();

            MapImage = img;
        }

        private void img_DownloadFailed(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show("Unable download map: " + e.ErrorException.Message, "VEMET",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void SaveLastAddress()
        {
            // Writes the whole ApplicationData to its XML file on every address change.
            AppData.LastAddress = m_siteInfo.Address;
            AppData.SaveToXml(Resources.ApplicationDataFilename);
        }
    }

    public class TimeZoneResponse
    {
        public double dstOffset { get; set; }
        public double rawOffset { get; set; }
        public string timeZoneId { get; set; }
        public string timeZoneName { get; set; }
        public string status { get; set; }
    }
}
