/*
 * Imports playlist files into the main form by resolving each entry to a path and handing it to
 * frmMain.Instance, which gets existing files with a supported extension through AddFile and
 * existing folders through AddFolder. ImportPlaylist picks a reader from the file extension, and
 * for .m3u also from the first non-blank character, or reads plain lines itself. Each reader sets
 * SilentAdd for its whole run and clears it in a finally block. Problems found while reading are
 * appended as text to SilentAddErr instead of stopping the run, and one bad entry does not stop
 * the others.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace App.Common {
    /// <summary>
    /// Holds no state of its own; all methods are static, and the state they share is SilentAdd and
    /// SilentAddErr on frmMain.Instance.
    /// </summary>
    class PlaylistImporter {

        /// <summary>
        /// Builds a new string by cutting the span of each match's "url" group out of a copy of
        /// text, working left to right.
        /// </summary>
        private static string StripQuotedValues(string text) {
            // The alternation splits at the top level, so a match is either a word, a colon and a
            // double-quoted value, or a single-quoted value standing alone with no word before it.
            Regex regex = new Regex("\\b\\w+:(\"[^\"]*\")|('[^']*')");
            MatchCollection matches = regex.Matches(text);
            string result = text;
            int removed = 0;
            if (matches.Count > 0)
                for (int i = 0; i < matches.Count; i++) {
                    // Match indexes refer to the original text, but result has already been
                    // shortened, so each later index is moved left by the total length cut so far;
                    // for example, after cutting 5 characters a span at 20 is cut at 15.
                    int index = i == 0 ? matches[i].Groups["url"].Index : matches[i].Groups["url"].Index - removed;
                    result = result.Substring(0, index) + result.Substring(index + matches[i].Groups["url"].Length);
                    removed += matches[i].Groups["url"].Length;
                }
            return result;
        }

        /// <summary>
        /// The extension test is case-insensitive because of ToLower. An .m3u written as XML, .xspf
        /// and .conf go to the other importers, and any other file, a plain .m3u too, is read line
        /// by line below.
        /// </summary>
        public static void ImportPlaylist(string fileName) {
            // File.Exists guards ReadAllText, so a missing .m3u skips this branch and reaches the
            // line reader below, whose StreamReader failure is recorded by the outer catch.
            if (fileName.ToLower().EndsWith(".m3u") && File.Exists(fileName) && File.ReadAllText(fileName).TrimStart().StartsWith("<")) {
                ImportXmlPlaylist(fileName);
                return;
            }
            // .xspf content is scanned with a regular expression rather than parsed as XML.
            if (fileName.ToLower().EndsWith(".xspf")) {
                ImportTextPlaylist(fileName);
                return;
            }
            if (fileName.ToLower().EndsWith(".conf")) {
                ImportXmlAttributePlaylist(fileName);
                return;
            }

            try {
                // Set before any AddFile or AddFolder call and cleared in finally, so it is reset
                // even when reading throws.
                BelneVan.frmMain.Instance.SilentAdd = true;
                using (StreamReader reader = new StreamReader(fileName)) {
                    string line;
                    while ((line = reader.ReadLine()) != null) {
                        // The #EXTM3U header carries no path and is skipped.
                        if (line.StartsWith("#EXTM3U"))
                            continue;

                        // An #EXTINF line only describes the next entry, so it is skipped unless a
                        // second marker is found. If the fragment handling throws, a message is
                        // recorded and the raw line is still tried.
                        string entry = line;
                        try {

                            if (line.StartsWith("#EXTINF:")) {
                                // The search starts at index 1 so the marker at index 0 is not
                                // found again; when a second marker exists, entry is the text from
                                // index 1 up to it, which drops only the leading '#'.
                                int end = line.IndexOf("#EXTINF:", 1);
                                if (end > 0)
                                    entry = line.Substring(1, end - 1);
                                else
                                    continue;
                            }
                            else if (line.StartsWith("#EXTINF")) {
                                int end = line.IndexOf("#EXTINF", 1);
                                if (end > 0)
                                    entry = line.Substring(1, end - 1);
                                else
                                    continue;
                            }
                        }
                        catch (Exception ex) {
                            BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Error in EXTINF fragment: ") + "\r\n" + line + "\r\n" + ex.Message + "\r\n";
                        }

                        line = entry;
                        // Relative entries are resolved against the playlist's own folder; a
                        // rooted entry makes Path.Combine return it unchanged. GetFullPath then
                        // folds "." and ".." segments, so "..\a.mp3" next to "C:\Lists\p.m3u"
                        // becomes "C:\a.mp3".
                        line = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), line);
                        line = System.IO.Path.GetFullPath(line);

                        if (File.Exists(line)) {
                            // A file is checked before a folder, and its lowered extension, dot
                            // included, must be found in AppHelper.SupportedExtensions or only a
                            // message is recorded.
                            if (AppHelper.SupportedExtensions.IndexOf(Path.GetExtension(line).ToLower()) >= 0)
                                BelneVan.frmMain.Instance.AddFile(line);
                            else
                                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Not allowed extension in file: ") + "\r\n" + line + "\r\n";
                        }
                        else if (Directory.Exists(line))
                            BelneVan.frmMain.Instance.AddFolder(line);
                        else
                            BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't locate file/folder: ") + "\r\n" + line + "\r\n";
                    }
                }
            }
            catch (Exception ex) {
                // Any error outside the EXTINF step, such as an unreadable playlist, ends the
                // whole import, but entries already added stay added.
                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Error in load process: ") + "\r\n" + ex.Message + "\r\n";
            }
            finally {
                BelneVan.frmMain.Instance.SilentAdd = false;
            }
        }

        public static void ImportXmlPlaylist(string fileName) {



            try {
                BelneVan.frmMain.Instance.SilentAdd = true;
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, the document does not fetch external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                string xml = System.IO.File.ReadAllText(fileName);
                // StripQuotedValues runs on the raw text before LoadXml, so LoadXml parses the cut
                // text rather than the file as stored.
                xml = StripQuotedValues(xml);
                doc.LoadXml(xml);
                // The path starts with "//", so smil may sit at any depth, but body, seq and ref
                // must follow as direct children in that order.
                System.Xml.XmlNodeList nodes = doc.DocumentElement.SelectNodes("//smil/body/seq/ref");
                // Returning inside the try still runs the finally block, so SilentAdd is cleared.
                if (nodes == null)
                    return;
                for (int i = 0; i < nodes.Count; i++) {
                    System.Xml.XmlNode srcNode = nodes[i].SelectSingleNode("@src");
                    if (srcNode != null) {
                        string source = srcNode.InnerText;
                        if (source.StartsWith("file://")) {
                            source = new Uri(source).LocalPath;
                            source = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), source);
                            source = System.IO.Path.GetFullPath(source);
                        }
                        else if (source.IndexOf("://") < 0) {
                            source = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), source);
                            source = System.IO.Path.GetFullPath(source);
                        }
                        // A failure here records only the path, not the exception message, and the
                        // loop goes on with the next ref.
                        try {
                            var path = source;
                            if (System.IO.File.Exists(path)) {
                                if (AppHelper.SupportedExtensions.IndexOf(Path.GetExtension(path).ToLower()) >= 0)
                                    BelneVan.frmMain.Instance.AddFile(path);
                                else
                                    BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Not allowed extension in file: ") + "\r\n" + path + "\r\n";
                            }
                            else if (System.IO.Directory.Exists(path))
                                BelneVan.frmMain.Instance.AddFolder(path);
                            else
                                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't locate file/folder: ") + "\r\n" + path + "\r\n";
                        }
                        catch (Exception) {
                            var path = source;
                            BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't add file/folder because of exception: ") + "\r\n" + path + "\r\n";
                        }

                    }
                }
            }
            catch (Exception ex) {
                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Error in load process: ") + "\r\n" + ex.Message + "\r\n";
            }
            finally {
                BelneVan.frmMain.Instance.SilentAdd = false;
            }
        }

        public static void ImportTextPlaylist(string fileName) {
            // "." does not match a line break, so each location element must open and close on one
            // line; Multiline only affects ^ and $, which the pattern does not use. Any tag whose
            // name ends in "location" matches.
            Regex regex = new Regex("<.*location>(?<Pasto>.+?)</.*location>", RegexOptions.Multiline);
            try {
                BelneVan.frmMain.Instance.SilentAdd = true;
                MatchCollection matches = regex.Matches(System.IO.File.ReadAllText(fileName));
                for (int i = 0; i < matches.Count; i++) {
                    // Starts empty so the catch message has a value even if reading the group
                    // throws.
                    string location = "";
                    try {
                        location = matches[i].Groups["Pasto"].Value;
                        if (location.IndexOf("://") >= 0 && !location.ToLower().StartsWith("file://"))
                            continue;
                        if (location.ToLower().StartsWith("file://"))
                            location = new Uri(location).LocalPath;
                        location = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), location);
                        location = System.IO.Path.GetFullPath(location);
                        if (File.Exists(location)) {
                            if (AppHelper.SupportedExtensions.IndexOf(Path.GetExtension(location).ToLower()) >= 0)
                                BelneVan.frmMain.Instance.AddFile(location);
                            else
                                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Not allowed extension in file: ") + "\r\n" + location + "\r\n";
                        }
                        else if (Directory.Exists(location))
                            BelneVan.frmMain.Instance.AddFolder(location);
                        else
                            BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't locate file/folder: ") + "\r\n" + location + "\r\n";
                    }
                    catch (Exception) {
                        BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't add file/folder because of exception: ") + "\r\n" + location + "\r\n";
                    }
                }
            }
            catch (Exception ex) {
                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Error in load process: ") + "\r\n" + ex.Message + "\r\n";
            }
            finally {
                BelneVan.frmMain.Instance.SilentAdd = false;
            }
        }

        public static void ImportXmlAttributePlaylist(string fileName) {
            try {
                BelneVan.frmMain.Instance.SilentAdd = true;
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                string xml = System.IO.File.ReadAllText(fileName);
                xml = StripQuotedValues(xml);
                doc.LoadXml(xml);
                // The leading "/" makes this absolute: the root element must be playlist with
                // track as a direct child.
                System.Xml.XmlNodeList nodes = doc.DocumentElement.SelectNodes("/playlist/track");
                if (nodes == null)
                    return;
                for (int i = 0; i < nodes.Count; i++) {
                    // The path is read from the title attribute; a track without one is skipped
                    // without a message.
                    if (nodes[i].Attributes["title"] == null)
                        continue;
                    string source = nodes[i].Attributes["title"].Value;
                    if (source.StartsWith("file://")) {
                        source = new Uri(source).LocalPath;
                        source = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), source);
                        source = System.IO.Path.GetFullPath(source);
                    }
                    else if (source.IndexOf("://") < 0) {
                        source = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), source);
                        source = System.IO.Path.GetFullPath(source);
                    }
                    else
                        continue;
                    // Errors for one track are recorded with its path and the loop moves on;
                    // errors from loading or selecting nodes reach the outer catch and end the
                    // import.
                    try {
                        var path = source;
                        if (System.IO.File.Exists(path)) {
                            if (AppHelper.SupportedExtensions.IndexOf(Path.GetExtension(path).ToLower()) >= 0)
                                BelneVan.frmMain.Instance.AddFile(path);
                            else
                                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Not allowed extension in file: ") + "\r\n" + path + "\r\n";
                        }
                        else if (System.IO.Directory.Exists(path))
                            BelneVan.frmMain.Instance.AddFolder(path);
                        else
                            BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't locate file/folder: ") + "\r\n" + path + "\r\n";
                    }
                    catch (Exception) {
                        var path = source;
                        BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Can't add file/folder because of exception: ") + "\r\n" + path + "\r\n";
                    }
                }
            }
            catch (Exception ex) {
                BelneVan.frmMain.Instance.SilentAddErr += Localizer.Translate("Error in load process: ") + "\r\n" + ex.Message + "\r\n";
            }
            finally {
                BelneVan.frmMain.Instance.SilentAdd = false;
            }
        }



    }
}
