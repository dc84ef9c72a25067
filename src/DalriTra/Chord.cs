/*
 * Immutable record of one chord: its beat number, name and start and end times are set once by the
 * constructor and are then only readable through the get-only properties.
 */
using System;

namespace DalriTra
{
  [Serializable]
  public class Chord
  {
    private string _name;
    private byte _beat;
    private float _fromTime;
    private float _toTime;
    public Chord(byte beat, string name, float fromTime, float toTime)
    {
      _name = name;
      _beat = beat;
      _fromTime = fromTime;
      _toTime = toTime;
    }

    public string name
    {
      get { return _name; }
    }

    public byte beat
    {
      get { return _beat; }
    }

    public float fromTime
    {
      get { return _fromTime; }
    }

    public float toTime
    {
      get { return _toTime; }
    }

  }
}
