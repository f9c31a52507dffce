/*
 * Reports this build's store channel, and the getter always returns TapTap.
 */
using UnityEngine;

public class StoreChannelInfo {
	public enum Channel {
		AppStore,
		GooglePlay,
		TapTap,
		AmazonStore,
		Game4399,
		OtherIOS,
		OtherAndroid,
	}

	public static Channel StoreChannel {
		get {
			return Channel.TapTap;
		}
	}
}
