/*
 * Keeps a list of visited URLs, without duplicates, in UrlHistory.xml in the library directory, as
 * item elements whose value attribute holds the URL. The constructor creates the file if needed
 * and loads it into the static root element. UrlList is built from root on first access, and add
 * and clear change both the list and root, then save the file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Xml;

namespace DallaRixModel
{
    public class UrlHistoryManager
    {
        public static string filePath = string.Format("{0}/UrlHistory.xml", NrFilePathManager.libraryDirectory());

        private List<string> urlList;

        public static XElement root;
        public List<string> UrlList
        {
            get
            {
                // Built once from the first attribute of each item element; after that, changes go
                // to both this list and root.
                if (urlList == null)
                {
                    urlList = new List<string>();
                    foreach (XElement element in root.Elements("item"))
                    {
                        urlList.Add(element.FirstAttribute.Value);
                    }
                }
                return urlList;
            }
            set
            {
                urlList = value;
            }
        }

        private static UrlHistoryManager sharedInstance = null;

        public static UrlHistoryManager SharedInstance()
        {
            if (sharedInstance == null)
            {
                sharedInstance = new UrlHistoryManager();
            }

            return sharedInstance;
        }
        private static XDocument doc;

        public UrlHistoryManager()
        {
            if (!File.Exists(filePath))
            {
                 doc = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XComment("url history list"),
                    new XElement("root"
                ));
                doc.Save(filePath);    
            }
            // DTD processing is prohibited and no resolver is set, so external entities are not
            // fetched while reading.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                root = XElement.Load(reader);
            }
        }

        public void addUrlToHistory(string urlPath)
        {
            // Reading UrlList here also builds urlList before the field is used directly below.
            // The comparison is exact and case-sensitive.
            foreach (string url in UrlList)
            {
                if (url.Equals(urlPath))
                {
                    return;
                }
            }
            urlList.Add(urlPath);
            root.Add(new XElement("item", new XAttribute("value", urlPath)));
            root.Save(filePath);
        }

        public void clearUrlHistory()
        {
            UrlList.Clear();
            // RemoveAll drops every child item, and any attributes on root, leaving an empty root
            // to save.
            root.RemoveAll();
            root.Save(filePath);
        }
    }
}
