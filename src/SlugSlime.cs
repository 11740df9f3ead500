/*
 * On each physics step the miner stays inside this trigger, its slugSpeedup flag is set unless
 * noDieMagic is active.
 */
using UnityEngine;
using System.Collections;

public class SlugSlime : PoolableObject {


    IEnumerator OnTriggerStay(Collider other)
    {

        if (other.tag == "Miner" && !FunSingleton<GemSetManager>.Instance.noDieMagic)
        {
            FunSingleton<Miner>.Instance.slugSpeedup = true;
        }
        yield return new WaitForFixedUpdate();
    }
}
