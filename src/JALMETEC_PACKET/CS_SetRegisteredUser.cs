/*
 * Client request whose only field is the isGuest flag.
 */
using Shared;


namespace JALMETEC_PACKET
{
    public class CS_SetRegisteredUser : CSPacket
    {
        public bool isGuest;
    }
}
