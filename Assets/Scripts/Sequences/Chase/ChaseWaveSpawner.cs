using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

namespace ChaseSequence
{
    public class ChaseWaveSpawner : MonoBehaviour
    {

        /// <summary>
        /// Wave to start from
        /// </summary>
        public ChaseWave initialWave;

        /// <summary>
        /// Only used for testing subsequent waves
        /// </summary>
        public ChaseWave testWave;

        /// <summary>
        /// Caches the current dificulty used by the procedural generated so that a new wave can be 
        /// spawned at any time
        /// </summary>
        ChaseWaveSpawner.Dificulty currentDificulty;

        public Vector3 spawnPoint;

        /// <summary>
        /// Defines all the tiles used in the procedural generation
        /// </summary>
        public List<ChaseWaveSpawner.Tileset> tilesets = new List<ChaseWaveSpawner.Tileset>();

        int tileToCreateCounter;

        /// <summary>
        /// List of all the different dificuties that the below waves represent
        /// </summary>
        public List<Dificulty> difficulties = new List<Dificulty>();

        /// <summary>
        /// The speed of all the waves, set as a shared variable
        /// </summary>
        public float waveSpeed = 10;

        ChaseWave lastWave;

        //debug drawing
        void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(spawnPoint, 1F);
        }

        public static ChaseWaveSpawner instance { get; private set; }

        void Awake()
        {
            // Set in Awake so other scripts can reach it from their Start; the last spawner to
            // wake wins.
            instance = this;
        }

        /// <summary>
        /// Needs at least one difficulty, since the first is taken as the default.
        /// </summary>
        void Start()
        {
            //setup the wave configurations for the given difficulties
            //each wave has a parent that contains all the configuration child objects
            foreach (var dificulty in difficulties)
            {
                // Rebuilt from the parent's children each Start; children without a ChaseWave are
                // still deactivated.
                dificulty.waveDefinitions = new List<ChaseWave>();
                foreach (Transform c in dificulty.waveDefinitionsParent)
                {
                    var wave = c.GetComponent<ChaseWave>();
                    if (wave != null)
                    {
                        dificulty.waveDefinitions.Add(wave);
                    }
                    //deactivate the wave generation
                    c.gameObject.SetActive(false);
                }
            }

            //default to using the first set of waves
            currentDificulty = difficulties[0];

            //spawn in an initial wave if definied, otherwise do a random generation
            if (initialWave == null)
            {
                CreateWave();
            }
            else
            {
                initialWave.speed = waveSpeed;
                PopulateWave(initialWave);
                lastWave = initialWave;
            }
        }

        public void SetDifficulty(int difficultyIndex)
        {
            print("setting difficulty "+difficultyIndex);
            currentDificulty = difficulties[difficultyIndex];
        }

        void Update()
        {

            // Depends on lastWave having been set in Start; a new wave spawns once the previous
            // one's end falls left of spawnPoint.x.
            if (lastWave.EndValue < spawnPoint.x)
            {
                CreateWave();
            }
        }

        void CreateWave()
        {
            var spawnOffset = Vector3.zero;
            if (lastWave != null)
            {
                // Places the new wave from the last one's end, not at spawnPoint: EndValue 12,
                // spawnPoint.x 10 and ActualSpeed 0.5 give an offset of 1.5, so x 11.5.
                spawnOffset.x = lastWave.EndValue - spawnPoint.x - lastWave.ActualSpeed;
            }

            var newSpawnPoint = spawnPoint + spawnOffset;

            //instantiate the new wave
            var newWave = currentDificulty.GetShuffledWave();
            // The wave definition itself is moved and activated, not copied, so a drawn wave is
            // reused in place.
            newWave.transform.position = newSpawnPoint;
            newWave.gameObject.SetActive(true);

            //setup the speed
            newWave.speed = waveSpeed;

            //setup the tile data
            PopulateWave(newWave);

            //cache the last wave
            lastWave = newWave;
        }

        /// <summary>
        /// Attaches tiles to the procedurally generated level based on the source wave
        /// </summary>
        /// <param name="wave"></param>
        void PopulateWave(ChaseWave wave)
        {
            var tileData = wave.GetComponentsInChildren<ChaseObject>();
            var cachedParent = wave.transform;

            foreach (var td in tileData)
            {
                // kind indexes tilesets directly, so it must lie within the list.
                var tileset = tilesets[td.kind];
                var tile = tileset.PopTile();

                //setup the initial location
                tile.transform.position = td.transform.position;

                wave.AttachTile(tile);
            }
        }

        class WaveDefinition
        {
            public int[][] tiles;
        }

        [System.Serializable]
        public class Tileset
        {
            int tileCreatedCounter;
            public List<ChaseTile> tiles = new List<ChaseTile>();
            public Queue<ChaseTile> pool = new Queue<ChaseTile>();

            public ChaseTile PopTile()
            {
                // The pool only grows; tiles come back through PushTile.
                if (pool.Count == 0)
                {
                    AddTileToPool();
                }
                //get the next tile in the list
                var tile = pool.Dequeue();
                tile.gameObject.SetActive(true);
                return tile;
            }

            public void PushTile(ChaseTile tile)
            {
                tile.gameObject.SetActive(false);
                pool.Enqueue(tile);
            }

            void AddTileToPool()
            {
                //instanciate the replacement
                var replacement = GameObject.Instantiate<ChaseTile>(tiles[tileCreatedCounter % (tiles.Count)]);
                replacement.tileset = this;
                pool.Enqueue(replacement);
                tileCreatedCounter++;

                
            }
        }

        [System.Serializable]
        public class Dificulty
        {
            public Transform waveDefinitionsParent;
            public List<ChaseWave> waveDefinitions { get; set; }

            ChaseWave lastWave;

            List<ChaseWave> shuffledWaveDefinitions = new List<ChaseWave>();

            /// <summary>
            /// Refills once empty, holding lastWave out of the shuffle and putting it at index 0;
            /// as waves are taken from the end, the previous wave comes last, so none repeats
            /// across a refill unless only one definition exists. Needs waveDefinitions set by
            /// Start first.
            /// </summary>
            public ChaseWave GetShuffledWave()
            {
                if (shuffledWaveDefinitions.Count == 0)
                {
                    print("shuffled");
                    shuffledWaveDefinitions.AddRange(waveDefinitions);
                    if(lastWave!=null)
                    shuffledWaveDefinitions.Remove(lastWave);
                    shuffledWaveDefinitions.FisherYatesShuffle();
                    if (lastWave != null)
                        shuffledWaveDefinitions.Insert(0, lastWave);
                }

                var wave = shuffledWaveDefinitions.GetLast();
                shuffledWaveDefinitions.Remove(wave);

                lastWave = wave;
                return wave;
            }
        }
    }
}
