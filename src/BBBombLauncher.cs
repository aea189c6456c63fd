/*
 * Fires a bomb prefab 0.4 seconds after the X key or MUI_Bomb, if shooting is allowed, the
 * launcher is active and no shot is pending.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BBBombLauncher : MonoBehaviour {

    public GameObject bomb; //prefab
    public AudioClip bombSound;
    public GameObject bombLaunchPoint;
    public bool isLaucherActive = false;
    
    /// <summary>
    /// Stays true through the 0.4 second wait, so repeat triggers start no second coroutine.
    /// </summary>
    private bool bombFired = false;
    public bool canShoot = true; 
    // Update is called once per frame

    void Update () {
        
        if (Input.GetKeyDown ("x") && canShoot == true && (isLaucherActive == true && bombFired == false))
        {
            StartCoroutine(GunFire());
        }
        
    }
    
    IEnumerator GunFire(){
        
        bombFired = true;
        
            yield return new WaitForSeconds (0.4f);
        
            // Position comes from the launch point, rotation from this object.
            Instantiate(bomb, bombLaunchPoint.transform.position, transform.rotation);
            GetComponent<AudioSource>().PlayOneShot(bombSound, 1/GetComponent<AudioSource>().volume);
    
            bombFired = false;
    
    }
    
    void _canShoot(bool canS){
        canShoot = canS;
    }
    
    void MUI_Bomb(){
        
        // Same gate as Update, minus the key check.
        if (canShoot == true && (isLaucherActive == true && bombFired == false))
        {
            StartCoroutine(GunFire());
        }
    }
    
}
