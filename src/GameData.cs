/*
 * Defines track data: TrackBase holds identity, media links, playback speed and camera settings
 * with defaults, and Track adds descriptive text fields. Both are Serializable. Tracks are copied
 * through Clone or the TrackBase(Track) constructor, and ComingSoon builds a placeholder track.
 */
using System;
using UnityEngine;

[Serializable]
public class Track : TrackBase
{
    public string artist;
    public string status;
    public string source;
    public string note;
    public string sourceUrl;

    public Track() : base()
    {
    }

    /// <summary>
    /// Builds a new Track and copies the listed fields; the new object gets its own zoomCam array
    /// from the constructor, so the copy shares no array with the source.
    /// </summary>
    public Track Clone()
    {
        Track temp = new Track();
        temp.id = this.id;
        temp.index = this.index;
        temp.name = this.name;
        temp.artist = this.artist;
        temp.level = this.level;
        temp.urlAudio = this.urlAudio;
        temp.urlMidi = this.urlMidi;
        temp.updateTime = this.updateTime;
        return temp;
    }
}

[Serializable]
public class TrackBase
{
    public int index;
    public string id;

    public string name;

    public string urlAudio;
    public string urlMidi;
    public int midiType; // 0: Barebone

    public bool isPublished;
    
    public float speed;

    public int level;

    public int smoothCam;
    public float[] zoomCam;

    public string updateTime;

    #region Default Value
    public TrackBase() : base()
    {
        index = 9999;
        id = string.Empty;
        name = "coming soon...";
        midiType = -1;
        speed = 0.135f;
        smoothCam = 5;
        zoomCam = new float[] { 8, 5, 6, 9, 10 };
        // Culture-formatted minimum date, so the text differs by device locale.
        updateTime = new DateTime().ToString();
    }

    /// <summary>
    /// Sets the same defaults as TrackBase() and then overwrites identity, URLs, the published flag
    /// and update time from track; midiType, speed, level, smoothCam and zoomCam keep the defaults.
    /// A null track throws on the first read.
    /// </summary>
    public TrackBase(Track track)
    {
        index = 9999;
        id = string.Empty;
        name = "coming soon...";
        midiType = -1;
        speed = 0.135f;
        smoothCam = 5;
        zoomCam = new float[] { 8, 5, 6, 9, 10 };
        updateTime = new DateTime().ToString();

        index = track.index;
        id = track.id;
        name = track.name;
        urlAudio = track.urlAudio;
        urlMidi = track.urlMidi;
        isPublished = track.isPublished;
        updateTime = track.updateTime;
    }
    #endregion

    /// <summary>
    /// Returns a new placeholder on every read, so changes to one result don't carry over to the
    /// next.
    /// </summary>
    public static Track ComingSoon
    {
        get
        {
            return new Track()
            {
                id = "comingSoon",
                index = 9999,
                name = "Get more...",
                artist = "realy love it!?"
            };
        }
    }
}
