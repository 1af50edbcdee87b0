using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of AudioPlayers ("Default"): a clip plays on a free player, and a player can be taken for keeps.
/// </summary>
public static class AudioPool
{
	static Dictionary<string, List<AudioPlayer>> pools = new Dictionary<string, List<AudioPlayer>>();

	static List<AudioPlayer> Pool(string pool)
	{
		List<AudioPlayer> players;
		if (!pools.TryGetValue(pool, out players))
		{
			players = pools[pool] = new List<AudioPlayer>();
		}
		// Destroyed players compare equal to null in Unity and are pruned each time the pool is
		// used.
		players.RemoveAll(p => p == null);
		return players;
	}

	static AudioPlayer NewPlayer(string pool)
	{
		// AddComponent also adds the AudioSource that RequireComponent asks for. The object is
		// named, for example, "AudioPlayer (Default)".
		AudioPlayer player = new GameObject("AudioPlayer (" + pool + ")").AddComponent<AudioPlayer>();
		Pool(pool).Add(player);
		return player;
	}

	/// <summary>
	/// A player for the caller to keep.
	/// </summary>
	public static void GetAudioPlayer(out AudioPlayer player, string pool)
	{
		player = NewPlayer(pool);
		// The player stays in the pool's list but is held, so PlayAudio skips it.
		player.held = true;
	}

	public static void PlayAudio(AudioClip clip, Vector3 position, float volume, float pitch, string pool)
	{
		// Reuses the first free player that is not playing. If there is none, the pool grows, with
		// no upper limit.
		AudioPlayer player = Pool(pool).Find(p => !p.held && !p.isPlaying);
		if (player == null)
		{
			player = NewPlayer(pool);
		}
		player.transform.position = position;
		player.Play(clip, volume, pitch);
	}
}
