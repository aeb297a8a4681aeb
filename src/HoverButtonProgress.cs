/*
 * Draws a fill bar over a UITexture that shows the sibling HoverButton's hover completion. Start
 * builds a child quad that uses the texture's size and image with an unlit transparent material.
 * Update rebuilds the quad's mesh whenever the clamped completion changes. The quad spans -0.5 to
 * 0.5 in local units, the child's scale stretches it to the texture, and the fill grows from one
 * edge.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(HoverButton))]
public class HoverButtonProgress : MonoBehaviour
{
	public enum FillStyle
	{
		left,
		right
	}

	public FillStyle fillStyle;

	private GameObject hoverProgress;

	private float progress;

	private HoverButton hoverButton;

	private void Start()
	{
		UITexture texture = base.gameObject.GetComponent<UITexture>();
		hoverButton = base.gameObject.GetComponent<HoverButton>();
		hoverProgress = new GameObject();
		hoverProgress.name = "hoverProgress";
		hoverProgress.transform.parent = base.transform;
		hoverProgress.layer = base.gameObject.layer;
		hoverProgress.transform.localPosition = Vector3.zero;
		hoverProgress.transform.localRotation = Quaternion.identity;
		// The child's scale carries the texture's size, so the unit quad covers it exactly.
		hoverProgress.transform.localScale = new Vector3(texture.localSize.x, texture.localSize.y, 0f);
		hoverProgress.AddComponent<MeshFilter>();
		hoverProgress.AddComponent<MeshRenderer>();
		hoverProgress.renderer.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		hoverProgress.renderer.material.mainTexture = texture.mainTexture;
		UpdateMesh();
	}

	private void Update()
	{
		if (Mathf.Clamp01(hoverButton.completion) != progress)
		{
			progress = Mathf.Clamp01(hoverButton.completion);
			UpdateMesh();
		}
	}

	private void UpdateMesh()
	{
		float leftEdge = -0.5f;
		float rightEdge = 0.5f;
		switch (fillStyle)
		{
		case FillStyle.left:
			// Left fill keeps the right edge fixed. For example, progress 0.25 covers x from 0.25
			// to 0.5, the right quarter, and progress 0 leaves a zero-width quad.
			leftEdge = rightEdge - progress;
			break;
		case FillStyle.right:
			// Right fill keeps the left edge fixed, so progress 0.25 covers x from -0.5 to -0.25.
			rightEdge = leftEdge + progress;
			break;
		}
		Vector3[] vertices = new Vector3[4]
		{
			new Vector3(leftEdge, -0.5f, 0f),
			new Vector3(leftEdge, 0.5f, 0f),
			new Vector3(rightEdge, -0.5f, 0f),
			new Vector3(rightEdge, 0.5f, 0f)
		};
		Vector2[] uv = new Vector2[vertices.Length];
		for (int i = 0; i < uv.Length; i++)
		{
			// UVs are the positions shifted by 0.5, so a partial quad shows the matching slice of
			// the texture rather than a squeezed copy of the whole.
			uv[i] = new Vector2(vertices[i].x + 0.5f, vertices[i].y + 0.5f);
		}
		Vector3[] normals = new Vector3[vertices.Length];
		for (int j = 0; j < normals.Length; j++)
		{
			normals[j] = Vector3.forward;
		}
		// The two triangles 0-1-2 and 1-3-2 together cover the quad.
		int[] triangles = new int[6]
		{
			0,
			1,
			2,
			1,
			3,
			2
		};
		// The previous progress's mesh is released before the new one takes its place.
		Object.Destroy(hoverProgress.GetComponent<MeshFilter>().mesh);
		Mesh mesh = new Mesh();
		hoverProgress.GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.normals = normals;
	}
}
