/*
 * Builds the fixed frame around a playing field of 128 by 32 unit cells once, in Start. It places
 * four corner pieces and outside pieces spaced 8 units apart along each edge, then a one-cell wall
 * of blocks just outside x 0 to 127 and y 0 to 31. Every instance is parented to this object, so
 * the frame moves with it and is destroyed with it.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldBorderGenerator : MonoBehaviour
{
    public GameObject itsBlock;
    public GameObject itsOutside;

    public void Start()
    {
        var aTransform = default(Transform);
        var s = default(int);
        var aEdgePosition = default(float);

        aTransform = transform;

        Instantiate(itsOutside, new Vector3(-4.5F, -4.5F, 0), Quaternion.identity).transform.parent = aTransform;
        Instantiate(itsOutside, new Vector3(-4.5F, 35.5F, 0), Quaternion.identity).transform.parent = aTransform;
        Instantiate(itsOutside, new Vector3(131.5F, -4.5F, 0), Quaternion.identity).transform.parent = aTransform;
        Instantiate(itsOutside, new Vector3(131.5F, 35.5F, 0), Quaternion.identity).transform.parent = aTransform;

        for (s = 0; s < 4; ++s)
        {
            // The side pieces sit at y 3.5, 11.5, 19.5 and 27.5, which tiles the 32-unit height in
            // 8-unit steps.
            aEdgePosition = 3.5F + s * 8;

            Instantiate(itsOutside, new Vector3(-5.5F, aEdgePosition, 0), Quaternion.identity).transform.parent = aTransform;
            Instantiate(itsOutside, new Vector3(132.5F, aEdgePosition, 0), Quaternion.identity).transform.parent = aTransform;
        }

        for (s = 0; s < 16; ++s)
        {
            // With 16 steps the top and bottom pieces run from x 3.5 to 123.5, covering the
            // 128-unit width.
            aEdgePosition = 3.5F + s * 8;

            Instantiate(itsOutside, new Vector3(aEdgePosition, -5.5F, 0), Quaternion.identity).transform.parent = aTransform;
            Instantiate(itsOutside, new Vector3(aEdgePosition, 36.5F, 0), Quaternion.identity).transform.parent = aTransform;
        }

        for (s = 0; s < 32; ++s)
        {
            // Columns -1 and 128 bound the cells 0 to 127, and rows -1 and 32 bound the cells 0 to
            // 31, which matches the grid that FieldObjectsGenerator fills.
            Instantiate(itsBlock, new Vector3(-1, s, 0), Quaternion.identity).transform.parent = aTransform;
            Instantiate(itsBlock, new Vector3(128, s, 0), Quaternion.identity).transform.parent = aTransform;
        }

        for (s = 0; s < 128; ++s)
        {
            Instantiate(itsBlock, new Vector3(s, -1, 0), Quaternion.identity).transform.parent = aTransform;
            Instantiate(itsBlock, new Vector3(s, 32, 0), Quaternion.identity).transform.parent = aTransform;
        }
    }
}
