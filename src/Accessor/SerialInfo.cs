/*
 * Holds an accessor's identifier, its identifier type, a version number and an optional nested
 * record. It converts these to and from one XML element named Accessor, whose Version, Identifier
 * and Type attributes carry the fields. A single child Accessor element carries the nested record,
 * recursively. Equality compares the serialized strings, so two records match exactly when their
 * XML is identical.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Linq;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor;

internal class SerialInfo : ISerializationInfo
{

    private int version;
    private string identifier;

    public const int CurrentPathVersion = 5;
    public const int CurrentGlobalVersion = 5;
    public const int CurrentDictionaryVersion = 0;

    private BusAccessManager.IdentifierType identifierType;
    private SerialInfo nestedInfo;

    private static bool IsLegacyAccessorStringVersion(string s) => (s.Contains("KeyValueMap"));

    /// <summary>
    /// Used only when InitFromXML reads a nested record, which then fills every field from XML.
    /// </summary>
    private SerialInfo()
    {
    }
    #region ISerialInfo Members

    /// <summary>
    /// Clones this SerialInfo without nested information
    /// </summary>
    public SerialInfo BaseSerialInfo => new SerialInfo(identifier, identifierType) { version = Version };

    public override bool Equals(object obj)
    {
        if (!(obj is SerialInfo si))
            return false;

        // The whole XML is compared, so identifier, type, version and any nested records all
        // count. Two records that differ only in version are unequal.
        return SerializationString.Equals(si.SerializationString);
    }

    #endregion

    public SerialInfo NestedInfo => nestedInfo;

    public BusAccessManager.IdentifierType IdentifierType => identifierType;

    public string Identifier => identifier;

    public int Version => version;

    void InitFromXML(XmlNode root)
    {
        if (root != null)
        {
            // A missing Version, Identifier or Type attribute makes Attributes return null and
            // throws NullReferenceException. A non-numeric Version throws FormatException.
            version = int.Parse(root.Attributes["Version"].Value);
            identifier = root.Attributes["Identifier"].Value;
            // Enum.TryParse accepts a member name or a numeric string. Anything else is rejected
            // with SerializationException.
            if (!Enum.TryParse(root.Attributes["Type"].Value, out identifierType))
            {
                throw new SerializationException();
            }

            if (root.HasChildNodes)
            {
                SerialInfo nested = new SerialInfo();
                // Single requires exactly one child named Accessor. A second such child, or only
                // children with other names (including whitespace text), throws
                // InvalidOperationException.
                nested.InitFromXML(root.ChildNodes.Cast<XmlNode>().Single(n => n.Name.Equals("Accessor")));
                nestedInfo = nested;
            }
        }
        else
        {
            throw new SerializationException();
        }
    }

    public SerialInfo(string ss)
    {
        var doc = new XmlDocument();
        doc.LoadXml(ss);
        // Single throws unless exactly one top-level node of the document is named Accessor.
        var root = doc.ChildNodes.Cast<XmlNode>().Single(n => n.Name.Equals("Accessor"));
        InitFromXML(root);
        // A Global record is raised to the current version on load whatever version it was saved
        // with, so re-serializing writes 5.
        if (IdentifierType == BusAccessManager.IdentifierType.Global)
        {
            version = CurrentGlobalVersion;
        }
    }

    public SerialInfo(string identifier, BusAccessManager.IdentifierType identifierType, SerialInfo nestedInfo = null)
    {
        // Path and Global records start at version 5; every other identifier type starts at 0.
        if (identifierType == BusAccessManager.IdentifierType.Path || identifierType == BusAccessManager.IdentifierType.Global)
        {
            version = CurrentPathVersion;
        }
        else
        {
            version = CurrentDictionaryVersion;
        }

        this.identifier = identifier;
        this.identifierType = identifierType;
        this.nestedInfo = nestedInfo;
    }

    public string SerializationString
    {
        get
        {
            // The document only creates nodes. The element is never added to it, and its OuterXml
            // is returned directly.
            var document = new XmlDocument();
            var rootNode = document.CreateElement("Accessor");
            var versionNode = document.CreateAttribute("Version");
            versionNode.InnerText = version.ToString();
            rootNode.Attributes.Append(versionNode);
            var identifierNode = document.CreateAttribute("Identifier");
            identifierNode.InnerText = identifier;
            rootNode.Attributes.Append(identifierNode);
            var identifierTypeNode = document.CreateAttribute("Type");
            // Type is written as the enum member name, which InitFromXML parses back with
            // Enum.TryParse.
            identifierTypeNode.InnerText = identifierType.ToString();
            rootNode.Attributes.Append(identifierTypeNode);
            if (nestedInfo != null)
            {
                // Assigning InnerXml parses the nested record's string, so nesting recurses to any
                // depth. For example, a Path record holding a Global one yields an Accessor
                // element with Version "5", Type "Path" and one child Accessor element.
                rootNode.InnerXml = nestedInfo.SerializationString;
            }

            return rootNode.OuterXml;
        }
    }
    public override int GetHashCode()
    {
        // The field hashes are summed, and the nested record's hash is added when there is one;
        // the sum wraps on overflow in the default unchecked context. Equal serialization strings
        // imply equal fields, so equal records hash alike.
        var result = identifier.GetHashCode() +
            identifierType.GetHashCode() +
            version.GetHashCode();
        if (nestedInfo != null)
        {
            result += nestedInfo.GetHashCode();
        }
        return result;
    }

    /// <summary>
    /// Converts serialization string to SerialInfo object
    /// </summary>
    /// <param name="s">Serialization string equal to string SerializationString attribute of a SerialInfo</param>
    /// <returns>New SerialInfo object</returns>
    public static SerialInfo Parse(string s) => new SerialInfo(s);
}
