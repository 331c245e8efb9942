/*
 * Finds the artist and title now playing on a radio station by polling a web page, an XML feed or
 * the stream's own metadata tags. SetParser loads a Station from an xml file and starts a
 * background thread. Every five seconds that thread calls StartParser, which picks one Method
 * routine from the station's Method value; that routine writes Artist, Title and Picture onto the
 * Station object. The thread then copies Artist and Title into the shared fields read through the
 * properties. Each pass deletes and rewrites the log file, and the thread ends when playback stops
 * or the method is "0".
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;
using Un4seen.Bass;

using System.Net;

using MediaPortal.GUI.Library;
using MediaPortal.Player;
using MediaPortal.Visualization;
using MediaPortal.Configuration;

namespace MediaPortal.GUI.MyStreamRadio
{
  /// <summary>
  /// Only one Parser exists, reached through instance or GetInstance, because the constructor is
  /// private.
  /// </summary>
  public class Parser
  {
    #region Static member variables

    /// <summary>
    /// Created when the type is first used, so the log path is set before any call.
    /// </summary>
    public static Parser instance = new Parser();
    #endregion

    #region membervariables

    /// <summary>
    /// Station being polled; SetParser replaces it and the worker thread reads it on every pass.
    /// </summary>
    private Station _station = null;
    /// <summary>
    /// Full path of the log file, which ParserLog appends to and ParserLogClear deletes.
    /// </summary>
    string _parserPathName;

    private string _FileName = "";
    /// <summary>
    /// _Artist and _Title hold the last values the worker published; SetParser empties them.
    /// </summary>
    private string _Artist = "";
    private string _Title = "";

    /// <summary>
    /// Response body of the last page request; every routine except Method04 and Method10
    /// overwrites it.
    /// </summary>
    private string HTML;
    /// <summary>
    /// The one polling worker; SetParser aborts it before starting a replacement.
    /// </summary>
    private System.Threading.Thread _thread;
    #endregion

    #region Constructors/Destructors
    private Parser()
    {
      // The log sits in a Log subfolder of the configuration folder; since each pass deletes it
      // first, it only ever holds the latest pass.
      _parserPathName = MediaPortal.Configuration.Config.GetFolder(MediaPortal.Configuration.Config.Dir.Config) + @"\Log\Parser.log";
    }
    #endregion

    #region public methodes

    /// <summary>
    /// public method to return the one and only instance of Parser class
    /// </summary>
    /// <returns>instance of Parser</returns>
    public static Parser GetInstance()
    {
      return instance;
    }

    /// <summary>
    /// Only a name ending in "xml", in any case (for example "Radio.XML"), builds a Station and
    /// starts a worker. Any other name leaves the earlier worker stopped and no new one running.
    /// </summary>
    public void SetParser(string Filename)
    {
      _Artist = string.Empty;
      _Title = string.Empty;

      // Stopping the earlier worker first keeps two threads from writing the same fields.
      if (_thread != null)
      {
        _thread.Abort();
      }

      if (Filename.ToLowerInvariant().EndsWith("xml"))
      {
        _station = new Station(Filename);

        _thread = new Thread(_threadMethod);
        _thread.Start();
      }
    }

    /// <summary>
    /// Each pass parses the current station, publishes its Artist and Title, then waits 50 × 100 ms
    /// = 5 s before the next pass.
    /// </summary>
    private void _threadMethod()
    {
      while (true)
      {
        try
        {
          // A station without GetURL is never parsed, not even by Method10, which needs no URL;
          // the loop just keeps waiting.
          if (_station != null && _station.GetURL != "")
          {
            // The Method routines change the Station they are given in place, so the return value
            // can be ignored here.
            this.StartParser(_station);
            // Method "0" ends the thread after one pass and leaves the published values empty.
            if (_station.Method == "0")
            {
              break;
            }

            // Exceptions from a pass are swallowed so the next poll can try again.
            _Artist = _station.Artist;
            _Title = _station.Title;
          }
        }
        catch (Exception)
        {
        }

        // A pass that failed waits for the next poll too.
        for (int i = 0; i < 50; i++)
        {
          Thread.Sleep(100);
          // Checking playback every 100 ms lets the worker stop within about a tenth of a second
          // after playback ends.
          if (!g_Player.Playing)
          {
            // Aborting itself raises ThreadAbortException, which ends the worker.
            _thread.Abort();
          }
        }
      }
    }


    /// <summary>
    /// Clears the log, then sends the station to the routine for its Method string. Only "0" to "5"
    /// and "10" are handled; any other value leaves the station unchanged. The same object comes
    /// back, updated in place.
    /// </summary>
    public Station StartParser(Station actStation)
    {
      ParserLogClear();

      switch (actStation.Method)
      {
        case "0":
          ParserLog("no parsing active");
          break;

        case "1":
          actStation = Method01(actStation);
          break;

        case "2":
          actStation = Method02(actStation);
          break;

        case "3":
          actStation = Method03(actStation);
          break;

        case "4":
          actStation = Method04(actStation);
          break;

        case "5":
          actStation = Method05(actStation);
          break;

        case "10":
          actStation = Method10(actStation);
          break;

        default:
          ParserLog("not yet supported parsing");
          break;
      }      
      return actStation;      
    }
    #endregion

    #region Methods
    /// <summary>
    /// Reads the page line by line and stops nowhere: for each line containing Search it jumps
    /// Offset lines ahead and cuts the text between Start1 and Stop. It then splits that text at
    /// Devider into artist and title, keeping the first pair found. For example, with Devider " -
    /// ", "Queen - X" gives artist "Queen" and title "X".
    /// </summary>
    Station Method01(Station actStation)
    {
      ParserLog("Method 1");

      if (actStation.GetURL != "")
      {
        ParserLog("Request data from " + actStation.GetURL);
        Request _req = new Request(actStation.GetURL);
        HTML = _req.PostData();

        // skip parsing when the remote site sent no data
        if (HTML.Length > 0)
        {
          try
          {
            string[] lines = HTML.Split('\n');

            string data = string.Empty;
            string artist = string.Empty;
            string title = string.Empty;

            int istart = 0;
            int istop = 0;
            string search1;

            ParserLog("Method 1: searching for " + actStation.Search);
            for (int z = 0; z < lines.Length; z++)
            {
              search1 = lines[z];
              // HTML entities are decoded first, then percent escapes, so markers match plain
              // text; UrlDecode also turns '+' into spaces.
              search1 = System.Web.HttpUtility.HtmlDecode(search1);
              search1 = System.Web.HttpUtility.UrlDecode(search1);

              istart = search1.IndexOf(actStation.Search);
              if (istart >= 0 && actStation.Search != "")
              {
                ParserLog("Method 1: found search " + (z + 1));
                // Offset moves the loop index itself, so skipped lines are not searched for Search
                // again and scanning resumes after the target line.
                z = z + System.Convert.ToInt16(actStation.Offset);
                search1 = lines[z];
                search1 = System.Web.HttpUtility.HtmlDecode(search1);
                search1 = System.Web.HttpUtility.UrlDecode(search1);
                ParserLog("Method 1: check now " + (z + 1) + ":" + search1);

                istart = search1.IndexOf(actStation.Start1);
                if (istart >= 0)
                {
                  // An empty Stop means the data runs to the end of the line.
                  if (actStation.Stop == string.Empty)
                  {
                    istop = search1.Length;
                  }
                  else
                  {
                    // Stop is searched only after Start1, so an earlier copy of Stop on the line
                    // cannot cut the value.
                    istop = search1.IndexOf(actStation.Stop, istart + actStation.Start1.Length);
                  }
                }

                if (istart >= 0 && istop >= 0 && istop > istart)
                {
                  // Example: on "<b>Queen - X</b>" with Start1 "<b>" and Stop "</b>", istart is 0
                  // and istop is 12, giving a substring from 3 of length 9, "Queen - X".
                  data = search1.Substring(istart + actStation.Start1.Length, istop - istart - actStation.Start1.Length);
                  ParserLog("Method 1: found data " + data);

                  istart = data.IndexOf(actStation.Devider);
                  // istart > 0 rejects a divider at position 0, which would leave an empty artist;
                  // the empty-title check keeps the first pair.
                  if (istart > 0 && title == string.Empty)
                  {
                    title = ConvStr(data.Substring(istart + actStation.Devider.Length));
                    artist = ConvStr(data.Substring(0, istart));
                    ParserLog("Method 1: found title= " + title + " artist= " + artist);
                  }

                  if (actStation.Image != "")
                  {
                    // The image value ends at whichever comes first on the line, Stop or the next
                    // double quote.
                    istart = search1.IndexOf(actStation.Image);
                    if (istop >= 0)
                    {
                      istop = search1.IndexOf(actStation.Stop, istart + actStation.Image.Length);
                    }
                    int istop2 = search1.IndexOf("\"", istart + actStation.Image.Length);
                    // The quote wins when Stop is missing or when the quote comes earlier.
                    if (istop == -1 || (istop2 >= 0 && istop2 < istop))
                    {
                      istop = istop2;
                    }
                    if (istart >= 0 && istop >= 0 && istop > istart)
                    {
                      string picture1 = search1.Substring(istart + actStation.Image.Length, istop - istart - actStation.Image.Length);
                      // A value not starting with "http" is treated as relative and gets ImageBase
                      // in front of it.
                      if (picture1.Substring(0, 4) != "http")
                      {
                        actStation.Picture = actStation.ImageBase + picture1;
                      }
                      else
                      {
                        actStation.Picture = picture1;
                      }

                      ParserLog("Method 1: found image: " + actStation.Picture);
                    }
                  }
                  else
                  {
                    ParserLog("Method 1: no image parsing active");
                  }
                }
                else
                {
                  ParserLog("Method 1: nothing found like (" + actStation.Start1 + "/" + actStation.Stop + ")");
                }
              }
            }

            // Both parts must be found; otherwise the "..." placeholders are shown. Swap "yes"
            // exchanges the two.
            if (artist != string.Empty && title != string.Empty)
            {
              if (actStation.Swap != "yes")
              {
                actStation.Artist = artist;
                actStation.Title = title;
              }
              else
              {
                actStation.Artist = title;
                actStation.Title = artist;
              }
            }
            else
            {
              actStation.Artist = "...";
              actStation.Title = "...";
            }
          }
          catch (Exception ex)
          {
            ParserLog("Error in parser 01 " + ex);
          }
        }
        else
        {
          ParserLog("no HTML data");
        }
      }
      else
      {
        ParserLog("no GetURL");
      }      
      return actStation;
    }

    /// <summary>
    /// Stays inactive until a line containing Search, or starts at once when Search is empty. From
    /// there it reads a title between Start1 and Stop and an artist between Start2 and Stop, and it
    /// stops at the first line where both are known.
    /// </summary>
    Station Method02(Station actStation)
    {
      ParserLog("Method 2");

      if (actStation.GetURL != "")
      {
        ParserLog("Request data from " + actStation.GetURL);
        Request _req = new Request(actStation.GetURL);
        HTML = _req.PostData();

        if (HTML.Length > 0)
        {
          ParserLog("Method 2: searching for " + actStation.Start1 + " and " + actStation.Start2);

          try
          {
            string[] lines = HTML.Split('\n');

            string search1;

            string artist = "";
            string title = "";

            int istart = 0;
            int istop = 0;
            bool found = false;

            for (int i = 0; i < lines.Length; i++)
            {
              search1 = lines[i];
              search1 = System.Web.HttpUtility.HtmlDecode(search1);
              search1 = System.Web.HttpUtility.UrlDecode(search1);

              // found is never reset, so once Search appears every later line is examined.
              if (search1.Contains(actStation.Search))
              {
                found = true;
              }

              if (actStation.Search == string.Empty)
              {
                found = true;
              }

              if (found == true)
              {
                istart = search1.IndexOf(actStation.Start1);

                // Requires text beyond the marker position, and the empty-title check keeps only
                // the first title.
                if (istart >= 0 && search1.Length > istart + 2 && title == "")
                {
                  ParserLog("Method 2: found start at line " + (i + 1));
                  // Stop is searched from two characters past the end of Start1, so a Stop inside
                  // the first two value characters does not end it.
                  istop = search1.IndexOf(actStation.Stop, istart + actStation.Start1.Length + 2);
                  if (title == "" && istop > istart)
                  {
                    title = ConvStr(search1.Substring(istart + actStation.Start1.Length, istop - istart - actStation.Start1.Length));
                  }
                }

                istart = search1.IndexOf(actStation.Start2);
                if (istart >= 0 && search1.Length > istart + 2 && artist == "")
                {
                  ParserLog("Method 2: found start2 at line " + (i + 1));
                  istop = search1.IndexOf(actStation.Stop, istart + actStation.Start2.Length + 1);
                  // A missing Stop lets the artist run to the end of the line; the title has no
                  // such fallback and needs a Stop.
                  if (istop == -1)
                  {
                    istop = search1.Length;
                  }
                  if (artist == "" && istop > istart)
                  {
                    artist = ConvStr(search1.Substring(istart + actStation.Start2.Length, istop - istart - actStation.Start2.Length));
                  }
                }

                istart = search1.IndexOf(actStation.Image);
                if (istart >= 0 && actStation.Image != "")
                {
                  istop = search1.IndexOf(actStation.Stop, istart + actStation.Image.Length);
                  // A picture is only read where Stop closes it.
                  if (istop >= 0)
                  {
                    actStation.Picture = actStation.ImageBase + search1.Substring(istart + actStation.Image.Length, istop - istart - actStation.Image.Length);
                    ParserLog("Method 2: found image: " + actStation.Picture);
                    // A picture path ending in "noimg.jpg" is cleared, so a placeholder image
                    // counts as no picture.
                    if (actStation.Picture.Length > 8 && actStation.Picture.Substring(actStation.Picture.Length - 9, 9) == "noimg.jpg") actStation.Picture = "";
                  }
                }
              }//found

              // When Swap is not "yes", the Start1 text goes into Artist and the Start2 text into
              // Title; "yes" keeps them as named.
              if (artist != "" && title != "")
              {
                if (actStation.Swap != "yes")
                {
                  actStation.Artist = title;
                  actStation.Title = artist;
                }
                else
                {
                  actStation.Artist = artist;
                  actStation.Title = title;
                }

                ParserLog("Method 2: found title= " + actStation.Title + " artist= " + actStation.Artist);
                break;
              }

            }//for

            // If either value is still missing after all lines, both fields get the "..."
            // placeholder.
            if (artist == "" || title == "")
            {
              ParserLog("Method 2: nothing found like (" + actStation.Start1 + "/" + actStation.Start2 + ")");
              actStation.Artist = "...";
              actStation.Title = "...";
            }
          }

          catch (Exception ex)
          {
            ParserLog("Error in parser 02 " + ex);
          }
        }
        else
        {
          ParserLog("no HTML data");
        }
      }
      else
      {
        ParserLog("no GetURL");
      }
      return actStation;
    }

    /// <summary>
    /// Checks every line on its own for Start1 (title), Start2 (artist) and Image. A later match
    /// overwrites an earlier one, so the last line carrying each marker wins. When Stop is missing,
    /// the value runs to the end of the line.
    /// </summary>
    Station Method03(Station actStation)
    {
      ParserLog("Method 3");

      if (actStation.GetURL != "")
      {
        ParserLog("Request data from " + actStation.GetURL);
        Request _req = new Request(actStation.GetURL);
        HTML = _req.PostData();

        if (HTML.Length > 0)
        {
          ParserLog("Method 3: searching for " + actStation.Start1 + " and " + actStation.Start2);

          try
          {
            string[] lines = HTML.Split('\n');

            string search1;

            int istart = 0;
            int istop = 0;
            string artist = string.Empty;
            string title = string.Empty;

            for (int i = 0; i < lines.Length; i++)
            {
              search1 = lines[i];
              search1 = System.Web.HttpUtility.HtmlDecode(search1);
              search1 = System.Web.HttpUtility.UrlDecode(search1);

              istart = search1.IndexOf(actStation.Start1);
              if (istart >= 0)
              {
                istop = search1.IndexOf(actStation.Stop, istart + actStation.Start1.Length);

                if (istart >= 0 && istop == -1)
                {
                  istop = search1.Length;
                }

                if (istart >= 0 && istop >= 0 && istop > istart)
                {
                  title = ConvStr(search1.Substring(istart + actStation.Start1.Length, istop - istart - actStation.Start1.Length));
                  ParserLog("Method 3: found title " + title + " at " + (i + 1));
                }
              }

              istart = search1.IndexOf(actStation.Start2);
              if (istart >= 0)
              {
                istop = search1.IndexOf(actStation.Stop, istart + actStation.Start2.Length);

                if (istart >= 0 && istop == -1)
                {
                  istop = search1.Length;
                }

                if (istart >= 0 && istop >= 0 && istop > istart)
                {
                  artist = ConvStr(search1.Substring(istart + actStation.Start2.Length, istop - istart - actStation.Start2.Length));
                  ParserLog("Method 3: found artist " + artist + " at " + (i + 1));
                }
              }

              if (actStation.Image != "")
              {
                istart = search1.IndexOf(actStation.Image);
                if (istart >= 0)
                {
                  istop = search1.IndexOf(actStation.Stop, istart + actStation.Image.Length);

                  if (istart >= 0 && istop >= 0 && istop > istart && actStation.Image != "")
                  {
                    string picture1 = search1.Substring(istart + actStation.Image.Length, istop - istart - actStation.Image.Length);
                    // A picture value of four characters or fewer clears Picture instead of
                    // setting it.
                    if (picture1.Length > 4)
                    {
                      actStation.Picture = actStation.ImageBase + picture1;
                      ParserLog("Method 3: found image: " + actStation.Picture);
                    }
                    else
                    {
                      actStation.Picture = "";
                    }
                  }
                }
              }
            }

            if (artist != string.Empty && title != string.Empty)
            {
              if (actStation.Swap != "yes")
              {
                actStation.Artist = artist;
                actStation.Title = title;
              }
              else
              {
                actStation.Artist = title;
                actStation.Title = artist;
              }
            }
            else
            {
              actStation.Artist = "...";
              actStation.Title = "...";
            }

            if (actStation.Image == "")
            {
              ParserLog("Method 3: no image parsing active");
            }
          }
          catch (Exception ex)
          {
            ParserLog("Error in parser 03 " + ex);
          }
        }
        else
        {
          ParserLog("no HTML data");
        }
      }
      else
      {
        ParserLog("no GetURL");
      }
      return actStation;
    }

    /// <summary>
    /// Reads the feed as XML with a two-second timeout. It tracks the open element path in loc as
    /// "a/b/", and a text or CDATA node whose path equals Start2, Start1 or Image fills Artist,
    /// Title or Picture. For example, text inside &lt;song&gt;&lt;artist&gt; has loc
    /// "song/artist/", so Start2 must include the trailing slash.
    /// </summary>
    Station Method04(Station actStation)
    {
      ParserLog("Method 4");

      if (actStation.GetURL != "")
      {
        ParserLog("Request data from " + actStation.GetURL);

        WebResponse webresponse = null;
        try
        {
          Uri uri = new Uri(actStation.GetURL);
          WebRequest wr = System.Net.WebRequest.Create(uri);
          wr.Credentials = new NetworkCredential("", "");
          wr.Timeout = 2000;
          webresponse = wr.GetResponse();
          Stream xmlstream = webresponse.GetResponseStream();

          XmlTextReader reader = new XmlTextReader(xmlstream);
          // A null resolver stops the reader from fetching external DTDs or entities.
          reader.XmlResolver = null;

          string artist1 = "";
          string title1 = "";

          int i = 0;
          string loc = "";
          while (!reader.EOF)
          {
            i++;
            reader.Read();
            // Empty elements are not pushed, because they produce no end element that would pop
            // them.
            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
              loc = loc + reader.Name + "/";
            }
            if (reader.NodeType == XmlNodeType.EndElement)
            {
              // Cuts loc at the last occurrence of the closing name; with "a/b/" and end of b,
              // LastIndexOf gives 2 and loc becomes "a/".
              int pat1 = loc.LastIndexOf(reader.Name);
              loc = loc.Substring(0, pat1);
            }
            if (reader.NodeType == XmlNodeType.CDATA || reader.NodeType == XmlNodeType.Text)
            {
              if (loc == actStation.Start2)
              {
                // Only the first artist text is converted; later matching nodes reassign that same
                // value.
                if (artist1 == "")
                {
                  artist1 = ConvStr(reader.Value);
                  ParserLog("Method 4: found artist at " + i + ": " + artist1);
                }
                actStation.Artist = artist1;
              }

              if (loc == actStation.Start1)
              {
                if (title1 == "")
                {
                  title1 = ConvStr(reader.Value);
                  ParserLog("Method 4: found title at " + i + ": " + title1);
                }
                actStation.Title = title1;
              }

              if (loc == actStation.Image)
              {
                if (reader.Value.Substring(0, 4) != "http")
                {
                  actStation.Picture = actStation.ImageBase + reader.Value;
                }
                else
                {
                  actStation.Picture = reader.Value;
                }

                // A path whose fourth-last character is not '.' and that does not end with '/'
                // gets a '/' added: "x/cover.jpg" stays, "x/images" becomes "x/images/".
                if (actStation.Picture.Substring(actStation.Picture.Length - 4, 1) != "." && actStation.Picture.Substring(actStation.Picture.Length - 1, 1) != "/")
                {
                  actStation.Picture = actStation.Picture + "/";
                }
                ParserLog("Method 4: found image at " + i + ": " + actStation.Picture);
             
              }
            }
          }
          reader.Close();
        }
        catch (Exception ex)
        {
          ParserLog("Error in parser 04 " + ex);
        }
        finally
        {
          // A failing pass closes its response too, so it holds no connection to the feed.
          if (webresponse != null) webresponse.Close();
        }
      }
      else
      {
        ParserLog("no GetURL");
      }
      return actStation;
    }

    /// <summary>
    /// Finds each Search line and jumps Offset lines ahead, like Method01. There it reads Artist
    /// from Start1 to Stop and Title from Start2 to Stop on the following line. Values go straight
    /// onto the station with no "..." fallback, so a pass that finds nothing keeps the previous
    /// values.
    /// </summary>
    Station Method05(Station actStation)
    {
      ParserLog("Method 5");

      if (actStation.GetURL != "")
      {
        ParserLog("Request data from " + actStation.GetURL);
        Request _req = new Request(actStation.GetURL);
        HTML = _req.PostData();

        if (HTML.Length > 0)
        {
          try
          {
            string[] lines = HTML.Split('\n');

            string artist = string.Empty;
            string title = string.Empty;
            int istart = 0;
            int istop = 0;

            string search;

            for (int i = 0; i < lines.Length; i++)
            {
              search = lines[i];
              search = System.Web.HttpUtility.HtmlDecode(search);
              search = System.Web.HttpUtility.UrlDecode(search);

              istart = search.IndexOf(actStation.Search);
              if (istart >= 0 && actStation.Search != "")
              {
                i = i + System.Convert.ToInt16(actStation.Offset);
                search = lines[i];
                search = System.Web.HttpUtility.HtmlDecode(search);
                search = System.Web.HttpUtility.UrlDecode(search);

                istart = search.IndexOf(actStation.Start1);
                if (istart >= 0)
                {
                  // Stop is searched from one character past the end of Start1.
                  istop = search.IndexOf(actStation.Stop,istart + actStation.Start1.Length + 1);

                  // The artist and title locals are never assigned, so each Search hit rewrites
                  // the station's values and the last hit wins.
                  if (artist == "")
                  {
                    actStation.Artist = (ConvStr(search.Substring(istart + actStation.Start1.Length, istop - istart - actStation.Start1.Length)));
                  }
                }

                // The title comes from the line right after the artist line, and the loop resumes
                // after it.
                i = i + 1;
                search = lines[i];
                search = System.Web.HttpUtility.HtmlDecode(search);
                search = System.Web.HttpUtility.UrlDecode(search);
                istart = search.IndexOf(actStation.Start2);

                if (istart >= 0)
                {
                  istop = search.IndexOf(actStation.Stop,istart + actStation.Start2.Length + 1);

                  if (title == "")
                  {
                    actStation.Title = ConvStr(search.Substring(istart + actStation.Start2.Length, istop - istart - actStation.Start2.Length));
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            ParserLog("Error in parser 05 " + ex);
          }
        }
        else
        {
          ParserLog("no HTML data");
        }
      }
      else
      {
        ParserLog("no GetURL");
      }
      return actStation;
    }

    /// <summary>
    /// Reads the ICY metadata tags of the stream BASS is already playing, so no web request or
    /// GetURL is needed.
    /// </summary>
    Station Method10(Station actStation)
    {
      ParserLog("Method 10");

      try
      {
        // the player already holds the stream, so no request is needed
        int stream = ((IPlayer)VisualizationBase.Bass).CurrentAudioStream;

        // A handle of 0 means no current stream, and the station stays unchanged.
        if (stream != 0)
        {
          string[] tags = Bass.BASS_ChannelGetTagsMETA(stream);

          foreach (string tag in tags)
          {
            // Example: "StreamTitle='Queen - X';" yields "StreamTitle='Queen - X'", which becomes
            // "Queen - X" once the prefix and quotes are stripped.
            string[] infos = tag.Split(';');
            for (int i = 0; i < infos.Length; i++)
            {
              if (infos[i].Contains("StreamTitle="))
              {
                string s = infos[i].Replace("StreamTitle=", "");
                if (s.Length > 0 && s[0] == '\'')
                {
                  s = s.Substring(1);
                }

                if (s.Length > 0 && s[s.Length - 1] == '\'')
                {
                  s = s.Substring(0, s.Length - 1);
                }

                // Splitting "Queen - X" at '-' gives "Queen " and " X"; ConvStr trims both.
                string[] values = s.Split('-');

                // Exactly two parts are needed, so a name with another hyphen leaves Artist and
                // Title as they were.
                if (values.Length == 2)
                {
                  actStation.Artist = ConvStr(values[0]);
                  actStation.Title = ConvStr(values[1]);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ParserLog("Error in parser 10 " + ex);
      }
      return actStation;
    }

    /// <summary>
    /// Trims the text and turns '+' and angle brackets into spaces. It decodes &amp;quot; and
    /// &amp;amp;, removes brackets and double quotes, then lowercases and capitalizes each letter
    /// after a space, comma, '(' or '/'. For example, " QUEEN+(live) " becomes "Queen (Live)".
    /// </summary>
    string ConvStr(string Input)
    {
      Input = Input.Trim();
      Input = Input.Replace("+", " ");

      Input = Input.Replace("<", " ");
      Input = Input.Replace(">", " ");

      // The quote made here is removed again a few steps later, so &quot; ends up deleted.
      Input = Input.Replace("&quot;", "\"");
      Input = Input.Replace("&amp;", "&");

      Input = Input.Replace("[", "");
      Input = Input.Replace("]", "");
      Input = Input.Replace("\"", "");

      Input = Input.ToLower();
      string converted = "";
      bool atWordStart = true;
      for (int i = 0; i <= Input.Length - 1; i++)
      {
        string character = Input[i].ToString();
        if (character == " " || character == "," || character == "(" || character == "/")
        {
          atWordStart = true;
        }

        // Separator characters set the flag and are copied unchanged through the else branch; the
        // next other character is capitalized.
        if (atWordStart == true & character != " " & character != "," & character != "(" & character != "/")
        {
          converted = converted + character.ToUpper();
          atWordStart = false;
        }
        else
        {
          converted = converted + character;
        }
      }
      return converted;
    }

    /// <summary>
    /// Deleting the log at the start of each pass keeps only that pass's messages; file errors are
    /// ignored.
    /// </summary>
    void ParserLogClear()
    {
      try
      {
        if (File.Exists(_parserPathName))
        {
          File.Delete(_parserPathName);
        }
        Console.WriteLine("Parser : Clear -----------------------------------------------------------------------------");
      }
      catch
      {
      }
    }

    /// <summary>
    /// Writes each message to the console and appends it, timestamped, to the log file, which is
    /// opened and closed for every message.
    /// </summary>
    void ParserLog(string sMsg)
    {
      string text;
      DateTime now = DateTime.Now;

      // The timestamp is the short date, the long time and an arrow before the message.
      text = now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " ==> ";

      Console.WriteLine("Parser : " + sMsg);

      // open stream to write line
      StreamWriter sw = new StreamWriter(_parserPathName, true);
      sw.WriteLine(text + sMsg);
      //force flush to make sure the log is written
      sw.Flush();
      sw.Close();
    }
    #endregion

    #region Properties

    /// <summary>
    /// Nothing in the parser sets or reads FileName.
    /// </summary>
    public string FileName
    {
      get { return _FileName; }
      set { _FileName = value; }
    }

    public string Artist
    {
      // The worker overwrites this after each pass that does not end the loop, so a value set from
      // outside lasts only until then.
      get { return _Artist; }
      set { _Artist = value; }
    }

    public string Title
    {
      get { return _Title; }
      set { _Title = value; }
    }

    #endregion
  }
}
