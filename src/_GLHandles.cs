/*
 * Draws box outlines in immediate mode with Unity's GL API, through a singleton reached by
 * instance. CreateLineMaterial builds an alpha-blended, unculled material that does not write
 * depth. DrawBounds splits a Bounds into center and size, and _DrawBounds emits its 12 edges as GL
 * line pairs. DrawBounds does not activate lineMaterial itself, so lines use whatever material
 * pass the caller has set.
 */
using UnityEngine;


public class _GLHandles
{
	static _GLHandles _instance;
	public Material lineMaterial;

	static _GLHandles()
	{
		_instance = new _GLHandles();
	}
	_GLHandles()
	{
	}
	public static _GLHandles instance
	{
		get
		{
			return _instance;
		}
	}
	public void CreateLineMaterial()
	{
		// Unity's object bool check makes repeat calls keep the existing material and recreate it
		// once it has been destroyed.
		if(!lineMaterial)
		{
			Shader shader = Shader.Find("Hidden/Internal-Colored");
			lineMaterial = new Material(shader);
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			// Turn on alpha blending.
			lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			// Turn off backface culling, depth writes.
			lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
			lineMaterial.SetInt("_ZWrite", 0);
			
		}
	}




	public void DrawBounds(Transform _transform, Bounds bounds, Color32 _color, bool isLocalPos = true)
	{
		_DrawBounds(_transform, bounds.center, bounds.size, _color, isLocalPos);
	}

	void _DrawBounds(Transform _transform, Vector3 _centerPosition, Vector3 size, Color _color, bool _isLocal)
	{
		Vector3 halfSize = size / 2f;
	
		GL.PushMatrix();

		// With _isLocal, the center and size are in _transform's local space and take on its
		// position, rotation and scale. Otherwise they are world coordinates and _transform is not
		// read.
		if(_isLocal)
			GL.MultMatrix(_transform.localToWorldMatrix);
		
		GL.Begin(GL.LINES);
		

		GL.Color(_color);
		Vector3 begin = Vector3.zero;
		Vector3 end = Vector3.zero;
		// Cases 0 to 3 trace the face at +z, 4 to 7 the face at -z, and 8 to 11 the four edges
		// joining them. Example: center zero and size (2,2,2) give halfSize (1,1,1), so case 0
		// runs from (-1,-1,1) to (1,-1,1).
		for(int i=0; i<12; i++)
		{
			switch(i)
			{
			case 0:
				begin = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,-halfSize.y,halfSize.z);
				break;
			case 1:
				begin = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,halfSize.y,halfSize.z);
				break;
			case 2:
				begin = _centerPosition + new Vector3(halfSize.x,halfSize.y,halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,-halfSize.y,halfSize.z);
				break;
			case 3:				
				begin = _centerPosition + new Vector3(halfSize.x,halfSize.y,halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,halfSize.y,halfSize.z);
				break;
			case 4:
				begin = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,-halfSize.y,-halfSize.z);
				break;
			case 5:
				begin = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,halfSize.y,-halfSize.z);
				break;
			case 6:
				begin = _centerPosition + new Vector3(halfSize.x,halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,-halfSize.y,-halfSize.z);
				break;
			case 7:
				begin = _centerPosition + new Vector3(halfSize.x,halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,halfSize.y,-halfSize.z);
				break;
			case 8:
				begin = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,-halfSize.y,halfSize.z);
				break;

			case 9:
				begin = _centerPosition + new Vector3(halfSize.x,-halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,-halfSize.y,halfSize.z);
				break;
			case 10:
				begin = _centerPosition + new Vector3(-halfSize.x,halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(-halfSize.x,halfSize.y,halfSize.z);
				break;
			case 11:
				begin = _centerPosition + new Vector3(halfSize.x,halfSize.y,-halfSize.z);
				end = _centerPosition + new Vector3(halfSize.x,halfSize.y,halfSize.z);
				break;
			}
			// GL.LINES joins vertices in pairs, so exactly two are emitted per edge.
			GL.Vertex3(begin.x,begin.y,begin.z);
			GL.Vertex3(end.x,end.y,end.z);
		}
		GL.End();
		
		// PopMatrix undoes PushMatrix, so the local matrix does not carry into later GL drawing.
		GL.PopMatrix();
	}

	public struct GLLineV3_local
	{
		public bool			hideLine;
		public Vector3		pos_began;
		public Vector3		pos_end;
	}
}
