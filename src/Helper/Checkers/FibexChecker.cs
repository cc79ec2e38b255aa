/*
 * Decides whether a file is a FIBEX document by loading it as XML and counting FIBEX elements in
 * the namespace set below. IsFibexFile forwards to initModel, and any failure, such as a missing
 * file or malformed XML, yields false rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.Checkers
{
    public class FibexChecker
    {
        private string _filename;

        public FibexChecker(string filename)
        {
            _filename = filename;
        }

        public bool IsFibexFile()
        {
            return initModel();
        }

        private bool initModel()
        {
            bool ret = false;
            try
            {
                XNamespace xmlNamespace = "http://www.asam.net/xml/fbx";
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are skipped and the resolver is null, so no external entities are resolved
                // while loading.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                XDocument xDoc;
                using (XmlReader reader = XmlReader.Create(_filename, settings))
                {
                    xDoc = XDocument.Load(reader);
                }
                IEnumerable<XElement> firstlevel =
                    from Fibex in xDoc.Descendants(xmlNamespace + "FIBEX")
                    select Fibex;
                // Descendants searches the whole tree, not just the root; zero matches or two or
                // more both give false.
                if (firstlevel.Count() == 1)
                    ret = true;
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
