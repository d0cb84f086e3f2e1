/*
 * Serializable wrapper holding the list of tracks for game content.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameContentData
{
    public List<Track> tracks;
}
