/*
 * Declares an empty component in the social sharing namespace with no members.
 */
using UnityEngine;

namespace PririRix.SocialSharing
{
    public class IOSPhotoGalleryHandler : MonoBehaviour
    {
       
    }
}
