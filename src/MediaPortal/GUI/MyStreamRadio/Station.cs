/*
 * Loads one radio station's description from an XML profile into a flat set of string properties.
 * The constructor first treats its argument as a path and searches that path's directory and all
 * its subdirectories for a file of that name. Failing that, it scans the .xml files in the Radio
 * folder under the configuration folder and takes the first whose profile/station/short text
 * equals the argument. Either way, QueryXml copies the child elements of the station, stream and
 * parser elements into the fields. Files that fail to load or parse are skipped silently, so a
 * station with no match keeps every field null. Token, Option, ImageBase, Title, Artist and
 * Picture are never read from the file and are set only through their property setters.
 */
using System.IO;
using System.Xml;
using System;

using MediaPortal.Configuration;

namespace MediaPortal.GUI.MyStreamRadio
{
    public class Station
    {
        private string _Name;
        private string _NameShort;
        private string _Description;
        private string _Homepage;
        private string _Position;
        private string _Logo;
        private string _Bouquet;
        private string _Category;
        private string _Language;
        private string _Country;
        private string _Quality;
        private string _URL;
        private string _Token;
        private string _Option;
        private string _Method;
        private string _GetURL;
        private string _Search;
        private string _Offset;
        private string _Start1;
        private string _Start2;
        private string _Stop;
        private string _Devider;
        private string _Image;
        private string _ImageBase;
        private string _Title;
        private string _Artist;
        private string _Picture;
        private string _Swap;

        /// <summary>
        /// The argument may be a file path or a bare short name. For "C:\x\abc.xml" the search
        /// looks for "abc.xml" under "C:\x" and its subfolders. For "Radio1", with no directory
        /// part, it goes straight to the short-name scan.
        /// </summary>
        public Station(string Filename)
        {
            //
            // Function assigning xml file when the filename is different from the station name
            //
            string path = Path.GetDirectoryName(Filename);                                    //ParentPath
            string fileName = Path.GetFileName(Filename);                                     //file Name

            // Path.GetDirectoryName returns an empty string for a name with no separator, and that
            // is the only case that skips the file search. Any other argument searches
            // recursively, so a same-named file in a subfolder can also match.
            FileInfo[] foundFiles = path == "" ? new FileInfo[0] :                             //a short name has no parent path
                new DirectoryInfo(path).GetFiles(fileName, SearchOption.AllDirectories);      //search file in parent path

            if (foundFiles.Length > 0)          //filename is already xml-file  
            {
                // When several files match, the first one in the array GetFiles returns is used
                // and the rest are ignored.
                path = foundFiles[0].FullName;
                QueryXml(path);
            }
            else
            {
                // The fallback searches only the top level of the Radio folder under the
                // MediaPortal configuration folder, not its subfolders.
                string[] xmlFiles = Directory.GetFiles(Config.GetFolder(Config.Dir.Config) + "\\Radio", "*.xml");
                if (xmlFiles.Length > 0)
                {
                    // Files are tried in array order and the loop stops at the first match, so
                    // when two profiles share a short name, the one earlier in the array wins.
                    for (int j = 0; j <= xmlFiles.GetUpperBound(0); j++)                      //check all xml-files if station  exist
                    {
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            // With no resolver, loading does not fetch external DTDs or entities
                            // referenced by the profile.
                            doc.XmlResolver = null;
                            try
                            {
                                doc.Load(xmlFiles[j]);
                                // If a file lacks the name or the short element, SelectSingleNode
                                // returns null and reading InnerText throws. The catch then skips
                                // that file, even when its short name would have matched.
                                string aName = doc.SelectSingleNode("profile/station/name"). //name of station from xml file 
                                    InnerText;
                                string aNameShort = doc.SelectSingleNode("profile/station/short").
                                    InnerText;                                                //main name of station

                                // This is an ordinal, case-sensitive comparison against the whole
                                // constructor argument, so "radio1" does not match a profile whose
                                // short name is "Radio1".
                                if (Filename == aNameShort)                                   //station in xml-file found
                                {
                                    path = xmlFiles[j];                                       //the xml file whose short name matched

                                    // QueryXml loads the matched file from disk again and reads
                                    // all three sections, not only the station names checked here.
                                    QueryXml(path);                                           //procedure to read xml file

                                    break;
                                }
                            }
                            catch(Exception)
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves every field null, so a caller fills the station entirely through the property
        /// setters.
        /// </summary>
        public Station()
        {
        }

        /// <summary>
        /// A missing file is ignored. Any load or parse error is swallowed, and fields assigned
        /// before the error keep their new values, so a broken file can leave a partly filled
        /// station.
        /// </summary>
        private void QueryXml(string XmlFile)
        {
            if (System.IO.File.Exists(XmlFile))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(XmlFile);

                    string value = "";

                    XmlNodeList nodeList;

                    // GetElementsByTagName finds station elements at any depth. Only their direct
                    // children are matched by name, and unknown names are ignored. If a name
                    // repeats, the later value overwrites the earlier one.
                    nodeList = doc.GetElementsByTagName("station");
                    foreach (XmlNode stationNode in nodeList)
                    {
                        foreach (XmlNode xNode in stationNode)
                        {
                            // InnerText joins the text of all descendants, so markup nested inside
                            // a value is flattened to plain text.
                            value = xNode.InnerText;
                            switch (xNode.Name)
                            {
                                case "name": _Name = value;
                                    break;
                                case "short": _NameShort = value;
                                    break;
                                case "description": _Description = value;
                                    break;
                                case "homepage": _Homepage = value;
                                    break;
                                case "position": _Position = value;
                                    break;
                                case "logo": _Logo = value;
                                    break;
                                case "bouquet": _Bouquet = value;
                                    break;
                                case "category": _Category = value;
                                    break;
                                case "language": _Language = value;
                                    break;
                                case "country": _Country = value;
                                    break;
                                case "quality": _Quality = value;
                                    break;
                            }
                        }
                    }

                    // Each url child of every stream element overwrites _URL, so only the last url
                    // in document order is kept.
                    nodeList = doc.GetElementsByTagName("stream");
                    foreach (XmlNode streamNode in nodeList)
                    {
                        foreach (XmlNode xNode in streamNode)
                        {
                            value = xNode.InnerText;
                            switch (xNode.Name)
                            {
                                case "url": _URL = value;
                                    break;
                            }
                        }
                    }

                    // Parser children map to fields under different names: "get" goes to GetURL
                    // and "start" to Start1. An element missing from the profile leaves its field
                    // as it was, null for a new station.
                    nodeList = doc.GetElementsByTagName("parser");

                    foreach (XmlNode parserNode in nodeList)
                    {
                        foreach (XmlNode xNode in parserNode)
                        {
                            string param = xNode.InnerText;
                            switch (xNode.Name)
                            {
                                case "method": _Method = param;
                                    break;
                                case "get": _GetURL = param;
                                    break;
                                case "search": _Search = param;
                                    break;
                                case "offset": _Offset = param;
                                    break;
                                case "start": _Start1 = param;
                                    break;
                                case "start2": _Start2 = param;
                                    break;
                                case "stop": _Stop = param;
                                    break;
                                case "devider": _Devider = param;
                                    break;
                                case "image": _Image = param;
                                    break;
                                case "swap": _Swap = param;
                                    break;
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Each property is a plain get/set pair over its field, with no checks. Values stay as the
        /// raw strings from the XML, so callers must parse entries such as Position or Offset
        /// themselves.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string NameShort
        {
            get { return _NameShort; }
            set { _NameShort = value; }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        public string Homepage
        {
            get { return _Homepage; }
            set { _Homepage = value; }
        }
        public string Position
        {
            get { return _Position; }
            set { _Position = value; }
        }
        public string Logo
        {
            get { return _Logo; }
            set { _Logo = value; }
        }
        public string Bouquet
        {
            get { return _Bouquet; }
            set { _Bouquet = value; }
        }
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }
        public string Quality
        {
            get { return _Quality; }
            set { _Quality = value; }
        }

        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }
        public string Token
        {
            get { return _Token; }
            set { _Token = value; }
        }
        public string Option
        {
            get { return _Option; }
            set { _Option = value; }
        }
        public string Method
        {
            get { return _Method; }
            set { _Method = value; }
        }
        public string GetURL
        {
            get { return _GetURL; }
            set { _GetURL = value; }
        }
        public string Search
        {
            get { return _Search; }
            set { _Search = value; }
        }
        public string Offset
        {
            get { return _Offset; }
            set { _Offset = value; }
        }
        public string Start1
        {
            get { return _Start1; }
            set { _Start1 = value; }
        }
        public string Start2
        {
            get { return _Start2; }
            set { _Start2 = value; }
        }
        public string Stop
        {
            get { return _Stop; }
            set { _Stop = value; }
        }
        public string Devider
        {
            get { return _Devider; }
            set { _Devider = value; }
        }
        public string Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        public string ImageBase
        {
            get { return _ImageBase; }
            set { _ImageBase = value; }
        }
        /// <summary>
        /// Title, Artist and Picture are not filled by QueryXml. They stay null until a caller
        /// assigns them.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        public string Artist
        {
            get { return _Artist; }
            set { _Artist = value; }
        }
        public string Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }
        public string Swap
        {
            get { return _Swap; }
            set { _Swap = value; }
        }
    }
}
