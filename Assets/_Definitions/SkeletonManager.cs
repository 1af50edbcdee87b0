/*
 * Keeps one shared cache of Spine skeleton data assets loaded from Resources by name, preloading a
 * configured list when the first instance wakes; later instances destroy their own object.
 */
using UnityEngine;
using System.Collections.Generic;

using Spine;
using Spine.Unity;

public class SkeletonManager : MonoBehaviour
{
	private Dictionary<string, SkeletonDataAsset> cachedSkeletonAssets = new Dictionary<string, SkeletonDataAsset>();

	public string[] preloadSkeletonNames;

	public static SkeletonManager instance {
		get;
		private set;
	}

	void Awake() {
		// OnDestroy clears instance only for its owner, so a destroyed duplicate leaves it set.
		if (instance != null) {
			Destroy(gameObject);
		}
		else {
			instance = this;
			foreach (string key in preloadSkeletonNames) {
				LoadSkeletonByName(key);
			}
		}
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
	}

	public SkeletonDataAsset GetSkeletonData(string skeletonName)
	{
		// A failed load is not cached, so each later request retries, logs again and returns null.
		if (LoadSkeletonByName(skeletonName))
		{
			return cachedSkeletonAssets[skeletonName];
		}
		else
		{
			return null;
		}
	}

	private bool LoadSkeletonByName(string skeletonName)
	{
		if (cachedSkeletonAssets.ContainsKey(skeletonName))
		{
			return true;
		}

		SkeletonDataAsset skeletonData = Resources.Load<SkeletonDataAsset>(skeletonName);

		if (skeletonData != null) {
			cachedSkeletonAssets.Add(skeletonName, skeletonData);
			
			// Ask the skeleton to cache its data
			skeletonData.GetSkeletonData(false);
			return true;
		}

		Debug.LogError(string.Format("Failed to load skeleton named {0}. Check that it is in a Resources folder", skeletonName));
		return false;
	}
}
