/*
 * A local and profile user for the Dreamlo platform. Name, id and image are public fields, and
 * every other member gives a fixed answer: authenticated, not underage, online, with no friends.
 * Both Authenticate overloads report success at once, while LoadFriends reports failure. The
 * members are explicit interface implementations, so they are reached only through the interfaces.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class DreamloUser : ILocalUser, IUserProfile {

	public string playerName;
	public string playerId;

	public Texture2D image;

	IUserProfile[] ILocalUser.friends {
		get {
			return new IUserProfile[0];
		}
	}

	bool ILocalUser.authenticated {
		get {
			return true;
		}
	}

	bool ILocalUser.underage {
		get {
			return false;
		}
	}

	string IUserProfile.userName {
		get {
			return playerName;
		}
	}

	string IUserProfile.id {
		get {
			return playerId;
		}
	}

	bool IUserProfile.isFriend {
		get {
			return false;
		}
	}

	UserState IUserProfile.state {
		get {
			return UserState.Online;
		}
	}

	Texture2D IUserProfile.image {
		get {
			return image;
		}
	}

	void ILocalUser.Authenticate(Action<bool> callback) {
		if (callback != null) {
			callback (true);
		}
	}

	void ILocalUser.Authenticate(Action<bool, string> callback) {
		if (callback != null) {
			callback (true, null);
		}
	}

	void ILocalUser.LoadFriends(Action<bool> callback) {
		if (callback != null) {
			callback (false);
		}
	}

}
