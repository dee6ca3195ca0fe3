/*
 * Builds a flat mesh outlining a four-cornered route. Each corner becomes two vertices, and each
 * side between consecutive corners, including the fourth back to the first, becomes a quad of two
 * triangles.
 */
using UnityEngine;

public class EnemyLine : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	public AnimationCurve curve;
	public float speed;

	[Header("References")]
	public MeshFilter meshFilter;
	#endregion

	#region Exclusive Variables
	private Mesh lineMesh;
	#endregion
	#region MonoBehaviour Methods
	private void Start()
	{
		lineMesh = null;
	}
	#endregion

	#region Extra Methods
	public void UpdateEnemyLine(Vector3 pos0, Vector3 pos1, Vector3 pos2, Vector3 pos3)
	{
		// Each corner gets two vertices offset by half a unit on x and z with y unchanged. For
		// example, pos0 (2,0,3) gives (1.5,0,2.5) and (2.5,0,3.5).
		Vector3[] verticesArray = new Vector3[8];

		verticesArray[0] = new Vector3(-0.5f, 0, -0.5f) + pos0;
		verticesArray[1] = new Vector3(0.5f, 0, 0.5f) + pos0;
		verticesArray[2] = new Vector3(-0.5f, 0, 0.5f) + pos1;
		verticesArray[3] = new Vector3(0.5f, 0, -0.5f) + pos1;
		verticesArray[4] = new Vector3(-0.5f, 0, -0.5f) + pos2;
		verticesArray[5] = new Vector3(0.5f, 0, 0.5f) + pos2;
		verticesArray[6] = new Vector3(0.5f, 0, -0.5f) + pos3;
		verticesArray[7] = new Vector3(-0.5f, 0, 0.5f) + pos3;

		// The 24 indices make 8 triangles. Vertices 0–3 span side pos0–pos1, 2–5 span pos1–pos2,
		// 4–7 span pos2–pos3, and 0, 1, 6, 7 span pos3–pos0.
		int[] triangleArray = new int[24];

		triangleArray[0] = 0;
		triangleArray[1] = 1;
		triangleArray[2] = 2;
		triangleArray[3] = 0;
		triangleArray[4] = 2;
		triangleArray[5] = 3;

		triangleArray[6] = 4;
		triangleArray[7] = 3;
		triangleArray[8] = 2;
		triangleArray[9] = 3;
		triangleArray[10] = 4;
		triangleArray[11] = 5;

		triangleArray[12] = 7;
		triangleArray[13] = 5;
		triangleArray[14] = 4;
		triangleArray[15] = 4;
		triangleArray[16] = 6;
		triangleArray[17] = 7;

		triangleArray[18] = 7;
		triangleArray[19] = 6;
		triangleArray[20] = 0;
		triangleArray[21] = 1;
		triangleArray[22] = 0;
		triangleArray[23] = 6;

		// Meshes created with new Mesh are not freed automatically, so the previous one is
		// destroyed before it is replaced.
		if (lineMesh) Destroy(lineMesh);
		lineMesh = new Mesh();
		lineMesh.vertices = verticesArray;
		lineMesh.triangles = triangleArray;

		meshFilter.mesh = lineMesh;
	}
	#endregion
}
