/*
 * Holds the shared level_fail flag, created on first Instance access, which AdCheckCallBack sets
 * and FuhuoUi reads.
 */
using UnityEngine;

public class AdButtonManager
{
    private static AdButtonManager _instance;
    public static AdButtonManager Instance
    {
        get
        {
            if (_instance == null) {
                _instance = new AdButtonManager();
            }
            return _instance;
        }
    }
    public bool  level_fail = false;    //复活

    public void level_failOw() { 
    
    }

}
