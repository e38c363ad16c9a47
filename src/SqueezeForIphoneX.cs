/*
 * Multiplies the local X and Y scale by scaleValue on each call, so repeated calls compound; the
 * default (1,1) changes nothing.
 */
using UnityEngine;

public class SqueezeForIphoneX : MonoBehaviour
{
    public Vector2 scaleValue = Vector2.one;
    
    public void Squeeze()
    {
        Vector3 newScale = transform.localScale;
        newScale.x *= scaleValue.x;
        newScale.y *= scaleValue.y;
        transform.localScale = newScale;
    }
}
