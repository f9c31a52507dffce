/*
 * Fixed local user for Social4399Platform: always authenticated, online and not underage, with a
 * constant name and id and no friends or image. Its Authenticate and LoadFriends methods report
 * success immediately, and the two-argument Authenticate also passes the message "Hello".
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class Social4399User : ILocalUser, IUserProfile
{
    #region IUserProfile implementation

    public bool isFriend
    {
        get
        {
            return false;
        }
    }

    public UserState state
    {
        get
        {
            return UserState.Online;
        }
    }

    public Texture2D image
    {
        get
        {
            return null;
        }
    }

    public void Authenticate(Action<bool> callback)
    {
        if (callback != null)
        {
            callback.Invoke(true);
        }
    }

    public void Authenticate(Action<bool, string> callback)
    {
        if (callback != null)
        {
            callback.Invoke(true, "Hello");
        }
    }

    public void LoadFriends(Action<bool> callback)
    {
        if (callback != null)
        {
            callback.Invoke(true);
        }
    }

    public IUserProfile[] friends
    {
        get
        {
            // A new empty array is returned on each read.
            return new IUserProfile[0];
        }
    }

    public bool authenticated
    {
        get
        {
            return true;
        }
    }

    public bool underage
    {
        get
        {
            return false;
        }
    }

    public string userName
    {
        get
        {
            return "4399 Player";
        }
    }

    public string id
    {
        get
        {
            return "default4399user";
        }
    }
    #endregion

}
