/*
 * Shows one named sprite from an Atlas on a flat quad mesh. RefreshRenderer builds the quad on
 * first use through MakeSimplePlaneMesh, optionally switches the sprite name, then writes the
 * sprite's atlas rectangle into the mesh UVs. The UV corner order (top-left, top-right,
 * bottom-right, bottom-left) matches the quad's vertex order, so the rectangle maps onto the quad
 * upright.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * In the editor, display a _spriteName of the Atlas if _atlas is set.
 * ***/
[ExecuteInEditMode]
public class DeprecatedSprite : MonoBehaviour
{
	public Atlas 	_atlas;
	public string 	_spriteName;

	public void RefreshRenderer(string newSpriteName="")
	{
		// Make sure each sprite has its own mesh.
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter.sharedMesh == null)
		{
			MakeSimplePlaneMesh(this.gameObject);
		}
		
		
		// An empty argument keeps the current _spriteName, so a call with no argument just
		// reapplies it.
		if (newSpriteName != string.Empty)
		{
			_spriteName = newSpriteName;
		}
		
		if(_atlas == null)
		{
			return;
		}
		
		// Figure out sprite's rectangle inside the Atlas.
		foreach(SpriteInfo info in _atlas._spriteList)
		{
			// The loop does not stop at a match, so if names repeat, the last matching entry's UVs
			// are the ones left on the mesh.
			if(info._name == _spriteName)
			{
				Rect rect = info._rect;

				List<Vector2> irregUV = new List<Vector2>();
				irregUV.Add( new Vector2(rect.x, rect.y+rect.height));
				irregUV.Add( new Vector2(rect.x+rect.width, rect.y+rect.height));
				irregUV.Add( new Vector2(rect.x+rect.width, rect.y ) );
				irregUV.Add( new Vector2(rect.x, rect.y ) );
				
				if(meshFilter.sharedMesh != null)
				{
					meshFilter.sharedMesh.uv = irregUV.ToArray();
				}
			}
		} // for loop
	}

    /// <summary>
    /// Builds a 2×2 quad in the XZ plane at y = 0 with full 0..1 UVs and assigns it as the shared
    /// mesh. Passing destroySharedMesh frees the old mesh first.
    /// </summary>
    public static void MakeSimplePlaneMesh(GameObject meshObj, bool destroySharedMesh=false)
    {
        MeshFilter meshFilter = meshObj.GetComponent<MeshFilter>();
        
        if (destroySharedMesh)
        {
            DestroyImmediate(meshFilter.sharedMesh);
        }

        Mesh mesh = new Mesh();

        List<Vector3> irregVerts = new List<Vector3>();

        List<Vector2> irregUV = new List<Vector2>();

        List<int> irregTriangles = new List<int>();

        irregVerts.Add(new Vector3(-1f,0f,1f));
        irregVerts.Add(new Vector3(1f,0f,1f));
        irregVerts.Add(new Vector3(1f,0f,-1f));
        irregVerts.Add(new Vector3(-1f,0f,-1f));
        
        mesh.vertices = irregVerts.ToArray();

        irregUV.Add(new Vector2(0f, 1f));
        irregUV.Add(new Vector2(1f, 1f));
        irregUV.Add(new Vector2(1f, 0f));
        irregUV.Add(new Vector2(0f, 0f));

        mesh.uv = irregUV.ToArray();

        // Two triangles, 0-1-3 and 1-2-3, share the diagonal between vertices 1 and 3.
        irregTriangles.Add(0);
        irregTriangles.Add(1);
        irregTriangles.Add(3);
        irregTriangles.Add(1);
        irregTriangles.Add(2);
        irregTriangles.Add(3);

        mesh.triangles = irregTriangles.ToArray();
        mesh.RecalculateNormals();

        mesh.name = "plane_" + System.DateTime.Now.ToString();
        meshFilter.sharedMesh = mesh;
    }
}
