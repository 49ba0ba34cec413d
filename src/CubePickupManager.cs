/*
 * Keeps a pool of CubePickup objects under poolTransform and wakes them when blocks are spawned.
 * Awake registers the manager with Locator, collects the existing children into the pool and
 * points each one at this manager. Start then looks up the player and the point system.
 * SpawnBlocks reuses inactive cubes first and instantiates more only when fewer than poolSize were
 * free, tinting each cube with a random pixel from the given material's texture. Update recomputes
 * m_onActivity every frame, and it is true while any pooled cube is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubePickupManager : MonoBehaviour
{
    #region Variables
    FPSPlayer m_player;
    PointSystemManager m_pointSystem;
    public List<CubePickup> pool = new List<CubePickup>();
    public Transform poolTransform;
    public GameObject CubePrefab;
    public AudioClip pickupSound, explosionSound;
    AudioSource m_audioSource;
    public bool pause = true;

    bool m_onActivity = false;
    /// <summary>
    /// Number of cubes woken per SpawnBlocks call; the pool grows only when fewer than this many
    /// are inactive.
    /// </summary>
    static int poolSize = 10;
    #endregion


    #region Properties
    public PointSystemManager PointSystem {
        get {
            return m_pointSystem;
        }
    }
    #endregion

    #region Mono Behaviour
    void Awake() {
        Locator.Add(this, true);
        m_audioSource = GetComponent<AudioSource>();
        InitializePool();
        SetPoolItems();
    }

    void Start() {
        m_player        = Locator.Get<FPSPlayer>();
        m_pointSystem   = Locator.Get<PointSystemManager>();
    }

    private void Update() {
        m_onActivity = false;

        foreach (var item in pool) {
            if (item.gameObject.activeSelf) {
                m_onActivity = true ;
            }
        }
    }
    #endregion

    #region Methods
    public void SpawnBlocks(Vector3 position, Material material) {
        
        // Covers a call made before Start has filled the reference, or a player reference that has
        // since become null.
        if (!m_player) {
            m_player = Locator.Get<FPSPlayer>();
        }

        m_audioSource.PlayOneShot(explosionSound);

        int itemsWaked = 0;
        Texture2D texture = (Texture2D)material.mainTexture;
        // The steps scale the 64x32 sample grid to the texture. For example, a 512x512 texture gives
        // steps of 8 and 16. Without a texture the steps stay 0 and the cubes are white.
        int width   = texture ? texture.width / 64 : 0;
        int height  = texture ? texture.height / 32 : 0;

        // Stops after poolSize cubes, so a pool of 25 with 18 inactive cubes wakes only 10 of
        // them.
        for (int i = 0; i < pool.Count && itemsWaked < poolSize ; i ++) {
            
            if(!pool[i].gameObject.activeSelf){
                pool[i].ActivateCube(position, GetColorFromTexture(texture, width, height));
                itemsWaked++;
            } 
        }

        // Any shortfall is filled with new instances, which stay in the pool for later calls. For
        // example, 4 free cubes lead to 6 new ones.
        if(itemsWaked < poolSize) {
            
            for (; itemsWaked < poolSize; itemsWaked ++) {
                
                GameObject cubeObject = Instantiate(CubePrefab);
                if(!cubeObject){
                    continue;
                }
                
                cubeObject.transform.SetParent(poolTransform);
                CubePickup cube = cubeObject.GetComponent<CubePickup>();

                if (cube) {
                    pool.Add(cube);
                }

                cube.manager = this;
                cube.ActivateCube(position, GetColorFromTexture(texture, width, height));
            }
        }
    }

    public Color GetColorFromTexture(Texture2D texture, int width, int height) {
                
        if (!texture) {
            return Color.white;
        }

        // Random.Range with ints excludes the upper bound, so xIndex is 0, 1 or 2, and 2 is
        // remapped to 3. Each branch then sets the span for yIndex: 1 to 2, 0 to 3, or 0 to 5.
        int xIndex = Random.Range(0, 3);
        if(xIndex == 2) xIndex = 3;
        int minY = 0, maxY = 0;

        switch(xIndex)
        {
            case 0:
                minY = 1;
                maxY = 3;
                break;
            case 1:
                maxY = 4;
                break;
            case 3:
                maxY = 6;
                break;
        }

        int yIndex  = Random.Range(minY, maxY);
        // Each index picks an 8x8 cell and adds a random offset inside it. For example, xIndex 1,
        // yIndex 2 and offsets 3 and 5 give Xpixel 19 and Ypixel 13, which a 512x512 texture
        // (steps 8 and 16) samples at (152, 208).
        int Xpixel  = yIndex * 8 + Random.Range(0, 8);
        int Ypixel  = xIndex * 8 + Random.Range(0, 8);

        return texture.GetPixel(Xpixel * width, Ypixel * height);
    }

    public void PlaySound() {
        m_audioSource.PlayOneShot(pickupSound);
    }

    /// <summary>
    /// Adds every child of poolTransform in child order. It runs before SetPoolItems in Awake, and
    /// SetPoolItems touches only the entries already in the list.
    /// </summary>
    public void InitializePool() {
        for (int i = 0; i < poolTransform.childCount; i++) {
            pool.Add(poolTransform.GetChild(i).GetComponent<CubePickup>());
        }
    }

    public void SetPoolItems() {
        for (int i = 0; i < pool.Count; i++) {
            pool[i].manager = this;
        }
    }
    #endregion
}
