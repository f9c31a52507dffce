/*
 * Declares an empty class in the social sharing namespace with no members.
 */
using UnityEngine;

namespace PririRix.SocialSharing
{
    public class GeneralSharingiOSBridge
    {
    }
}
