/*
 * Tints this object with its parent stair's colour once at Start, through a property block so the
 * shared material stays unchanged.
 */
using UnityEngine;

public class ColorTube : MonoBehaviour
{
    private Renderer _renderer;
    private MaterialPropertyBlock _propBlock;

    private void Awake()
    {
        _propBlock = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        var color = transform.parent.GetComponent<StairScript>().itsColor;
        _renderer.GetPropertyBlock(_propBlock);
        _propBlock.SetColor("_Color", color);
        _renderer.SetPropertyBlock(_propBlock);
    }
}
