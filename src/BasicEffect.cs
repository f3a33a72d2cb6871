/*
 * Implements IEffect with empty handlers, so applying or ending it changes nothing.
 */
using UnityEngine;

public class BasicEffect : MonoBehaviour, IEffect
{
    public void EffectEffect(PlayerController player)
    {
       
    }

    public void EffectOff()
    {
        
    }
}
