/*
 * Equality and hash code depend only on SSID, so items with the same SSID count as duplicates in
 * sets and dictionary keys.
 */
using System;

namespace LANVETEC.Model
{
    /// <summary>
    /// WiFi item model
    /// </summary>
    public class WifiItem
    {
        /// <summary>
        /// Service Set Identifier
        /// </summary>
        public string SSID { get; set; }

        public override bool Equals(object obj)
        {
            WifiItem other = obj as WifiItem;
            if (other == null)
            {
                return false;
            }
            // The comparison is ordinal and case-sensitive, and two null SSIDs compare equal.
            return string.Equals(SSID, other.SSID);
        }

        public override int GetHashCode()
        {
            // A null SSID hashes to 0, which stays consistent with Equals treating two nulls as
            // equal.
            return SSID == null ? 0 : SSID.GetHashCode();
        }
    }
}
