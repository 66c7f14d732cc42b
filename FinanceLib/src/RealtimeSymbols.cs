/*
 * XML-serializable playlists of realtime symbols: each playlist has a name and RealtimeSymbol
 * items, and the collection holds playlists plus a selected index that SelectedPlaylist resolves.
 * Copies call DeepCopy on every item.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace FinanceLib
{
    [XmlRoot("Playlist")]
    public class RealtimeSymbolPlaylist
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it leaves Items null.
        /// </summary>
        public RealtimeSymbolPlaylist()
        {
        }

        public string Name { get; set; }

        [XmlElement(ElementName = "Item")]
        public ObservableCollection<RealtimeSymbol> Items { get; set; }

        public RealtimeSymbolPlaylist(RealtimeSymbolPlaylist playlist)
        {
            // A null source leaves Name and Items null, and a source without Items keeps Items
            // null.
            if (playlist == null) { return; }
            this.Name = playlist.Name;
            if (playlist.Items != null)
            {
                this.Items = new ObservableCollection<RealtimeSymbol>();
                foreach (var item in playlist.Items)
                {
                    this.Items.Add(item.DeepCopy());
                }
            }
        }

        public RealtimeSymbolPlaylist DeepCopy()
        {
            return new RealtimeSymbolPlaylist(this);
        }
    }

    [XmlRoot("RealtimePlaylists")]
    public class RealtimeSymbolPlaylistCollection
    {
        public RealtimeSymbolPlaylistCollection()
        {
            this.Playlists = new ObservableCollection<RealtimeSymbolPlaylist>();
        }

        [XmlElement(ElementName = "Playlist")]
        public ObservableCollection<RealtimeSymbolPlaylist> Playlists { get; set; }

        [XmlIgnore]
        public RealtimeSymbolPlaylist SelectedPlaylist
        {
            get
            {
                if(Playlists == null || Playlists.Count == 0 || SelectedPlaylistIndex < 0) { return null; }
                // Clamps an index past the end by writing the last valid index back, so 5 with
                // three playlists becomes 2; an empty list or negative index gives null.
                if(SelectedPlaylistIndex >= Playlists.Count) { SelectedPlaylistIndex = Playlists.Count - 1;}
                return Playlists[SelectedPlaylistIndex];
            }
            set
            {
                // A playlist not in the list makes IndexOf return -1, so the getter then returns
                // null.
                SelectedPlaylistIndex = Playlists.IndexOf(value);
            }
        }

        public void SavePlaylist(int itemIndex, RealtimeSymbolPlaylist updated)
        {
            // Out-of-range indexes are ignored, and SelectedPlaylistIndex stays unchanged either
            // way.
            if(itemIndex < 0 || itemIndex >= Playlists.Count)
            {
                return;
            }
            Playlists[itemIndex] = updated;
        }

        public int SelectedPlaylistIndex { get; set; }
    }
}
