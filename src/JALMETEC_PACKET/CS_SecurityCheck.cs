/*
 * Client request carrying a single apkHashCode string for a security check.
 */
using JALMETEC_PACKET;
using System;

namespace JALMETEC_PACKET
{
    public class CS_SecurityCheck : CSPacket
    {
        public System.String    apkHashCode = string.Empty;
    }
}
