/*
 * Holds one radio station's listing data as plain settable properties: id, name, URL, genre,
 * language, sort order and bit rate.
 */
using System.Xml.Serialization;

namespace MediaPortal.GUI.MyStreamRadio
{
  class RadioStation
  {

    public int ID { get; set; }
    public string Name { get; set; }
    public string URL { get; set; }
    public string Genre { get; set; }
    public string Language { get; set; }
    public int Sort { get; set; }
    public int BitRate { get; set; }

    public RadioStation()
    {
    }
  }

}
