using UnityEngine;

/// <summary>
/// Builds a render mesh from the first path of the PolygonCollider2D, in the editor too.
/// </summary>
[ExecuteInEditMode] // also active in edit mode
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D))] // ensure there are required components
public class MeshObject : MonoBehaviour 
{
	private PolygonCollider2D polygonCollider;
	private MeshFilter meshFilter;

	private void Start()
	{
		// initialize vars
		polygonCollider = GetComponent<PolygonCollider2D>();
		meshFilter = GetComponent<MeshFilter>();

		// generate the mesh
		CreateMesh();
	}

	private void Update()
	{

	}


	// use the vertices of the polygon collider to create a mesh platform in the scene
	private void CreateMesh()
	{
		Vector3[] meshVertecies;

		// retrieve the vertices of the polygon collider
		RetrieveMeshVertices(out meshVertecies);

		Vector3[] meshNormals;
		Vector2[] meshUVs;

		// prepare the texture array
		PopulateMeshNormalsAndUVs(out meshNormals, out meshUVs, meshVertecies);

		int[] meshTriangles;
		
		// generate the shape of the mesh
		GenerateTriangles(out meshTriangles);

		// insert all generated mesh instructions into the mesh filter component
		Mesh mesh = new Mesh();
		// Vertices go in before triangles, since triangle indices are checked against the vertex
		// count.
		mesh.vertices = meshVertecies;
		mesh.triangles = meshTriangles;
		mesh.uv = meshUVs;
		mesh.normals = meshNormals;

		// assign the generated mesh to the mesh filter
		meshFilter.mesh = mesh;
	}
	
	private void RetrieveMeshVertices(out Vector3[] meshVertices)
	{
		// retrieve the edge vertex from the polygon collider
		Vector2[] points = polygonCollider.GetPath(0);

		// the mesh must contain the same amount of vertices as the polygon collider
		meshVertices = new Vector3[points.Length];

		for(int i = 0; i < points.Length; ++i)
		{
			meshVertices[i] = new Vector3(points[i].x, points[i].y, 0);
		}
	}
	
	private void PopulateMeshNormalsAndUVs(out Vector3[] meshNormals, out Vector2[] meshUVs, Vector3[] meshVertecies)
	{
		// initialize the two arrays of the same size
		int numberOfVertecies = meshVertecies.Length;
		meshNormals = new Vector3[numberOfVertecies];
		meshUVs = new Vector2[numberOfVertecies];

		for(int i = 0; i < numberOfVertecies; ++i)
		{
			// update the normals to the default forward
			meshNormals[i] = Vector3.forward;

			// update the UVs, preserving the mapped perspective
			meshUVs[i] = new Vector2(meshVertecies[i].x, meshVertecies[i].y);
		}
	}

	private void GenerateTriangles(out int[] meshTriangles)
	{
		// Reads path 0 again; indices line up with the vertices because both come from the same
		// path.
		Vector2[] collider2DPoints = polygonCollider.GetPath(0);

		Triangulator triangulator = new Triangulator(collider2DPoints);
		
		meshTriangles = triangulator.Triangulate();
	}
}
