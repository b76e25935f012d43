using System;
using System.Xml;
using System.Text.RegularExpressions;

namespace Talmevel.Shared.Helpers
{
    public static class XmlHelpers
    {
        /// <summary>
        /// These paths have no leading slash and are evaluated from the document, so
        /// "configuration" must be the root element.
        /// </summary>
        private const string c_appSettingsPath = "configuration/applicationSettings";
        private const string c_userSettingsPath = "configuration/userSettings";

        /// <summary>
        /// Matches unpaired surrogates, the control characters other than tab, line feed and
        /// carriage return, DEL, the C1 range, U+FEFF, U+FFFE and U+FFFF.
        /// </summary>
        private static readonly Regex InvalidXMLChars = new Regex(@"(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|[\x00-\x08\x0B\x0C\x0E-\x1F\x7F-\x9F\uFEFF\uFFFE\uFFFF]");

        /// <summary>
        /// Set the value of a particular setting inside of pSharedSettingsNode
        /// adding a new setting node inside of pSharedSettingsNode if necessary.
        /// </summary>
        /// <param name="pSharedSettingsNode">An XML node containing one or more setting children (e.g. Talmevel.Shared.Settings node)</param>
        /// <param name="sSetting">The name of the setting</param>
        /// <param name="sValue">The value of the setting</param>
        public static void FillSetting(this XmlNode pSharedSettingsNode, string sSetting, string sValue)
        {
            // "String" stores the value as escaped text, not parsed markup.
            FillSetting(pSharedSettingsNode, sSetting, "String", sValue);
        }

        /// <summary>
        /// Set the value of a particular setting inside of pSharedSettingsNode
        /// adding a new setting node inside of pSharedSettingsNode if necessary.
        /// </summary>
        /// <param name="pSharedSettingsNode">An XML node containing one or more setting children (e.g. UploadSettings node)</param>
        /// <param name="sSetting">The name of the setting</param>
        /// <param name="serializeAs">A legacy attribute. Recommended value: "String".</param>
        /// <param name="sValue">The value of the setting</param>
        public static void FillSetting(this XmlNode pSharedSettingsNode, string sSetting, string serializeAs, string sValue)
        {
            // The name sits inside double quotes in the XPath, so a name containing a double quote
            // breaks the query. Only the first matching setting is found and replaced.
            XmlNode oExistingSetting = pSharedSettingsNode.SelectSingleNode(string.Format("setting[@name = \"{0}\"]", sSetting));
            XmlNode oNewSetting = GenerateSetting(pSharedSettingsNode, sSetting, serializeAs, sValue);

            if (oExistingSetting == null)
            {
                pSharedSettingsNode.AppendChild(oNewSetting);
            }
            else
            {
                // ReplaceChild keeps the setting's position among its siblings.
                pSharedSettingsNode.ReplaceChild(oNewSetting, oExistingSetting);
            }
        }

        /// <summary>
        /// Given the value of a particular setting, creates a .NET style &lt;setting&gt; node containing the value.
        /// </summary>
        /// <param name="pSharedSettingsNode">An XML node or document that owns the resulting node.</param>
        /// <param name="sSetting">The name of the setting</param>
        /// <param name="serializeAs">A legacy attribute. Recommended value: "String".</param>
        /// <param name="sValue">The value of the setting</param>
        public static XmlElement GenerateSetting(this XmlNode pSharedSettingsNode, string sSetting, string serializeAs, string sValue)
        {
            // The node passed in must belong to a document. An XmlDocument's own OwnerDocument is
            // null, so passing the document itself fails here.
            XmlDocument owningDocument = pSharedSettingsNode.OwnerDocument;

            XmlElement oSetting = owningDocument.CreateElement("setting");
            XmlAttribute oSettingName = owningDocument.CreateAttribute("name");
            oSettingName.Value = sSetting;
            XmlAttribute oSettingSerialize = owningDocument.CreateAttribute("serializeAs");
            oSettingSerialize.Value = serializeAs;
            XmlElement oSettingValue = owningDocument.CreateElement("value");
            // A null or empty value leaves an empty value element.
            if (!string.IsNullOrEmpty(sValue))
            {
                switch(serializeAs.ToLowerInvariant())
                {
                    // "xml" in any case parses sValue as markup, which must be a well-formed
                    // fragment or InnerXml throws XmlException. Every other mode escapes it as
                    // text.
                    case "xml":
                        oSettingValue.InnerXml = sValue;
                        break;
                    default:
                        oSettingValue.InnerText = sValue;
                        break;
                }
            }
            // The element is created but not attached. FillSetting or the caller inserts it.
            oSetting.Attributes.Append(oSettingName);
            oSetting.Attributes.Append(oSettingSerialize);
            oSetting.AppendChild(oSettingValue);

            return oSetting;
        }

        /// <summary>
        /// Given the name of a particular setting, retrieves the InnerText of the &lt;value&gt; child node of the named &lt;setting&gt; node.
        /// </summary>
        /// <param name="pSharedSettingsNode">An XML node containing zero or more setting children (e.g. Talmevel.Shared.Settings node)</param>
        /// <param name="sSetting">The name of the setting</param>
        /// <returns>The value of the setting, or null if no value appears to be present.</returns>
        public static string GetSettingValue(this XmlNode pSharedSettingsNode, string sSetting)
        {
            string value = null;
            XmlNode oSetting = pSharedSettingsNode.SelectSingleNode(string.Format("setting[@name = \"{0}\"]", sSetting));
            // value must be the first child node. A leading comment or preserved whitespace gives
            // null, and an empty value element gives "".
            if (oSetting != null && oSetting.ChildNodes.Count > 0 && oSetting.ChildNodes[0].Name == "value")
            {
                value = oSetting.ChildNodes[0].InnerText;
            }
            return value;
        }

        /// <summary>
        /// Given the name of a particular setting, retrieves the InnerXml of the &lt;value&gt; child node of the named &lt;setting&gt; node.
        /// </summary>
        /// <param name="pSharedSettingsNode">An XML node containing zero or more setting children (e.g. UploadSettings node)</param>
        /// <param name="sSetting">The name of the setting</param>
        /// <returns>The value of the setting, or null if no value appears to be present.</returns>
        public static string GetSettingInnerXml(this XmlNode pSharedSettingsNode, string sSetting)
        {
            string value = null;
            XmlNode oSetting = pSharedSettingsNode.SelectSingleNode(string.Format("setting[@name = \"{0}\"]", sSetting));
            if (oSetting != null && oSetting.ChildNodes.Count > 0 && oSetting.ChildNodes[0].Name == "value")
            {
                // InnerXml keeps markup, which suits settings stored with serializeAs "Xml".
                value = oSetting.ChildNodes[0].InnerXml;
            }
            return value;
        }

        /// <summary>
        /// Find the standard Talmevel.Shared.Settings XML node within a document.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to search (e.g. the document for a given configuration file)</param>
        /// <returns>The XmlNode for Talmevel.Shared.Settings, if present.  Null otherwise.</returns>
        public static XmlNode FindTalmevelSharedSettingsNode(this XmlDocument pConfigXml)
        {
            // The element name is the type's full name, e.g. Talmevel.Shared.Settings.
            string typeName = typeof(Talmevel.Shared.Settings).FullName;
            return pConfigXml.FindApplicationSettingsNode(typeName);
        }

        /// <summary>
        /// Find a standard config file XML node for a given type.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to search (e.g. the document for a given configuration file)</param>
        /// <param name="pT">The type containing the application settings</param>
        /// <returns>The XmlNode for the provided type.  Null if not present.</returns>
        public static XmlNode FindApplicationSettingsNode(this XmlDocument pConfigXml, Type pT)
        {
            string typeName = pT.FullName;
            return pConfigXml.FindApplicationSettingsNode(typeName);
        }

        /// <summary>
        /// Find a standard config file XML node for a given type.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to search (e.g. the document for a given configuration file)</param>
        /// <param name="typeName">The name of the type containing the application settings</param>
        /// <returns>The XmlNode for the provided type, null if not present.</returns>
        public static XmlNode FindApplicationSettingsNode(this XmlDocument pConfigXml, string typeName)
        {
            return pConfigXml.SelectSingleNode(c_appSettingsPath + "/" + typeName);
        }

        /// <summary>
        /// Find the standard user settings XML node for a given type.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to search (e.g. the XmlDocument for a given configuration file)</param>
        /// <param name="pT">The type containing the user settings</param>
        /// <returns>The XmlNode for the provided type.  Null if not present.</returns>
        public static XmlNode FindUserSettingsNode(this XmlDocument pConfigXml, Type pT)
        {
            string typeName = pT.FullName;
            return pConfigXml.FindUserSettingsNode(typeName);
        }

        /// <summary>
        /// Find a standard user settings XML node for a given type.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to search (e.g. the document for a given configuration file)</param>
        /// <param name="typeName">The name of the type containing the user settings</param>
        /// <returns>The XmlNode for the provided type, null if not present.</returns>
        public static XmlNode FindUserSettingsNode(this XmlDocument pConfigXml, string typeName)
        {
            return pConfigXml.SelectSingleNode(c_userSettingsPath + "/" + typeName);
        }

        /// <summary>
        /// Add a standard Talmevel.Shared.Settings XML node within a standard configuration file's XmlDocument.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to add to (e.g. the document for a standard .NET config file)</param>
        /// <returns>The new XmlNode for Talmevel.Shared.Settings.</returns>
        public static XmlNode AddTalmevelSharedSettingsNode(this XmlDocument pConfigXml)
        {
            string typeName = typeof(Talmevel.Shared.Settings).FullName;
            return pConfigXml.AddApplicationSettingsNode(typeName);
        }

        /// <summary>
        /// Add a standard configuration file setting XML node for a given type within the provided standard config XmlDocument.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to add settings to (e.g. the document for a standard .NET config file)</param>
        /// <param name="pT">The type containing the settings</param>
        /// <returns>The new XmlNode for the provided type.</returns>
        public static XmlNode AddApplicationSettingsNode(this XmlDocument pConfigXml, Type pT)
        {
            string typeName = pT.FullName;
            return pConfigXml.AddApplicationSettingsNode(typeName);
        }

        /// <summary>
        /// Add a standard configuration file setting XML node for a given type within the provided standard config XmlDocument.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to add settings to (e.g. the document for a standard .NET config file)</param>
        /// <param name="typeName">The type name containing the settings</param>
        /// <returns>The new XmlNode for the provided type.</returns>
        public static XmlNode AddApplicationSettingsNode(this XmlDocument pConfigXml, string typeName)
        {
            // Throws if configuration/applicationSettings is missing, because that section is not
            // created here. A new element is always appended, even when one already exists for the
            // type, so check with FindApplicationSettingsNode first.
            return pConfigXml.SelectSingleNode(c_appSettingsPath).AppendChild(pConfigXml.CreateElement(typeName));
        }

        /// <summary>
        /// Add a standard user settings XML node for a given type within the provided standard config XmlDocument.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to add settings to (e.g. the document for a standard .NET config file)</param>
        /// <param name="pT">The type containing the settings</param>
        /// <returns>The new XmlNode for the provided type.</returns>
        public static XmlNode AddUserSettingsNode(this XmlDocument pConfigXml, Type pT)
        {
            string typeName = pT.FullName;
            return pConfigXml.AddUserSettingsNode(typeName);
        }

        /// <summary>
        /// Add a standard user settings XML node for a given type within the provided standard config XmlDocument.
        /// </summary>
        /// <param name="pConfigXml">The XmlDocument to add settings to (e.g. the document for a standard .NET config file)</param>
        /// <param name="typeName">The type name containing the settings</param>
        /// <returns>The new XmlNode for the provided type.</returns>
        public static XmlNode AddUserSettingsNode(this XmlDocument pConfigXml, string typeName)
        {
            // Throws if configuration/userSettings is missing. A new element is always appended,
            // so check with FindUserSettingsNode first.
            return pConfigXml.SelectSingleNode(c_userSettingsPath).AppendChild(pConfigXml.CreateElement(typeName));
        }

        /// <summary>
        /// Sets the specified attribute with the specified value, creating it if it does not exist.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XmlNode SetAttribute(this XmlNode xmlNode, string name, string value)
        {
            // Attributes is null for nodes that are not elements.
            XmlAttribute attribute = xmlNode.Attributes[name];

            if (attribute == null)
            {
                attribute = xmlNode.OwnerDocument.CreateAttribute(name);

                xmlNode.Attributes.Append(attribute);
            }

            attribute.Value = value;

            return xmlNode;
        }

        public static string XmlEncode(string value)
        {
            string cleanedValue = value;

            // Strings without a matching character are returned unchanged. Otherwise EncodeName
            // escapes every character that is not valid in an XML name, so a space also becomes
            // _x0020_.
            if (!string.IsNullOrEmpty(value) && InvalidXMLChars.IsMatch(value))
            {
                cleanedValue = XmlConvert.EncodeName(value);
            }

            return cleanedValue;
        }
    }
}
