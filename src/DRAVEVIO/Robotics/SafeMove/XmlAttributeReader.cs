/*
 * Gives derived classes overloads that read a named attribute from the XmlReader's current node
 * and return it as a string, int, double, decimal or bool. The overload is chosen by the type of
 * the default passed in: for example, 0.0 selects the double version and 0 selects the int
 * version. Each overload returns the default when the node has no attributes or the attribute is
 * missing or empty. Any lookup or conversion exception is handed to
 * ExceptionHandler.ReThrowException, and the numeric and bool versions add the attribute name to
 * the context text.
 */
using System;
using System.Xml;
using System.Globalization;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.SafeMove
{
    public abstract class XmlAttributeReader
    {
        protected string ReadAttributeValue(XmlReader reader, string attr, string defaultValue)
        {
            if (reader.HasAttributes)
            {
                try
                {
                    string strResult = reader.GetAttribute(attr);
                    // A missing attribute (null) and an attribute written as "" are treated the
                    // same, so both return defaultValue.
                    if (!string.IsNullOrEmpty(strResult))
                        return strResult;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ReadAttributeValue", ex);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Missing or empty attributes come back as string.Empty rather than null, so callers can
        /// use the result without a null check.
        /// </summary>
        protected string ReadAttributeValue(XmlReader reader, string attr)
        {
            return ReadAttributeValue(reader, attr, string.Empty);
        }

        protected int ReadAttributeValue(XmlReader reader, string attr, int defaultValue)
        {
            if (reader.HasAttributes)
            {
                try
                {
                    string strResult = reader.GetAttribute(attr);
                    // Convert.ToInt32 parses with the current culture and accepts only whole
                    // numbers, so a value like "12.5" throws a FormatException, which goes to the
                    // handler.
                    if (!string.IsNullOrEmpty(strResult))
                        return Convert.ToInt32(strResult);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ReadAttributeValue: " + attr, ex);
                }
            }
            return defaultValue;
        }

        protected double ReadAttributeValue(XmlReader reader, string attr, double defaultValue)
        {
            if (reader.HasAttributes)
            {
                try
                {
                    string strResult = reader.GetAttribute(attr);
                    // Parsing with the invariant culture means "0.25" reads as 0.25 whatever the
                    // machine's decimal separator is.
                    if (!string.IsNullOrEmpty(strResult))
                        return Convert.ToDouble(strResult, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ReadAttributeValue: " + attr, ex);
                }
            }
            return defaultValue;
        }

        protected decimal ReadAttributeValue(XmlReader reader, string attr, decimal defaultValue)
        {
            if (reader.HasAttributes)
            {
                try
                {
                    string strResult = reader.GetAttribute(attr);
                    // This uses the same invariant-culture parsing as the double overload but
                    // keeps decimal precision.
                    if (!string.IsNullOrEmpty(strResult))
                        return Convert.ToDecimal(strResult, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ReadAttributeValue: " + attr, ex);
                }
            }
            return defaultValue;
        }

        protected bool ReadAttributeValue(XmlReader reader, string attr, bool defaultValue)
        {
            if (reader.HasAttributes)
            {
                try
                {
                    string strResult = reader.GetAttribute(attr);
                    // Convert.ToBoolean accepts "true" or "false" in any letter case, while values
                    // such as "1" or "yes" throw.
                    if (!string.IsNullOrEmpty(strResult))
                        return Convert.ToBoolean(strResult);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ReadAttributeValue: " + attr, ex);
                }
            }
            return defaultValue;
        }
    }
}
