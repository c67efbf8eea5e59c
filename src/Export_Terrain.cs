/*
 * At start, samples the terrain heightmap, optionally at a coarser step, and writes it as a
 * Wavefront OBJ file. Start builds a grid of vertex positions and UVs, then a triangle or quad
 * index list chosen by saveFormat, and finally streams all of it to objName. A relative objName
 * resolves against the process working directory.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public partial class Export_Terrain : MonoBehaviour
{
	public Terrain terrain;

	public string objName;

	public SaveFormat saveFormat;

	public SaveResolution saveResolution;

	public Export_Terrain ()
	{
		objName = "terrainObject.obj";
		saveFormat = Export_Terrain.SaveFormat.Triangles;
		saveResolution = Export_Terrain.SaveResolution.Full;
	}

	public void Start ()
	{
		int terrainWidth = terrain.terrainData.heightmapWidth;
		int terrainHeight = terrain.terrainData.heightmapHeight;
		Vector3 terrainSize = terrain.terrainData.size;
		// The enum's integer value n gives a sampling step of 2^n heightmap samples, so a value of
		// 2 gives resolution 4.
		float resolution = Mathf.Pow(2, (int)saveResolution);
		// Turns terrain size into per-vertex spacing: 513 samples over 1000 units gives 1000/512 ≈
		// 1.953 units between neighbours, times the step; heights keep the terrain's full height.
		terrainSize = new Vector3(terrainSize.x / (terrainWidth - 1) * resolution, terrainSize.y, terrainSize.z / (terrainHeight - 1) * resolution);
		Vector2 uvScale = new Vector2(1f / (terrainWidth - 1), 1f / (terrainHeight - 1));
		float[,] tData = terrain.terrainData.GetHeights(0, 0, terrainWidth, terrainHeight);
		// Coarse grid size: 513 samples at resolution 4 gives (512/4)+1 = 129 vertices per side,
		// so both edge samples are kept.
		terrainWidth = (int)(((terrainWidth - 1) / resolution) + 1);
		terrainHeight = (int)(((terrainHeight - 1) / resolution) + 1);
		Vector3[] tVertices = new Vector3[terrainWidth * terrainHeight];
		Vector2[] tUV = new Vector2[terrainWidth * terrainHeight];
		int[] tPolys;
		if (saveFormat == Export_Terrain.SaveFormat.Triangles)
		{
			// Each grid cell gets two triangles (6 indices) or one quad (4 indices); a 129x129
			// grid has 128*128 = 16384 cells.
			tPolys = new int[((terrainWidth - 1) * (terrainHeight - 1)) * 6];
		}
		else
		{
			tPolys = new int[((terrainWidth - 1) * (terrainHeight - 1)) * 4];
		}
		int x;
		int z;
		for (x = 0; x < terrainHeight; x++)
		{
			for (z = 0; z < terrainWidth; z++)
			{
				// Vertices are stored row-major with index = row*terrainWidth + column, and the
				// face loops below rely on that layout.
				tVertices[(x * terrainWidth) + z] = Vector3.Scale(terrainSize, new Vector3(z, tData[(int)(z * resolution), (int)(x * resolution)], x));
				tUV[(x * terrainWidth) + z] = Vector2.Scale(new Vector2(z * resolution, x * resolution), uvScale);
			}
		}
		int index = 0;
		int n;
		StreamWriter sw = null;
		if (saveFormat == Export_Terrain.SaveFormat.Triangles)
		{
			for (x = 0; x < (terrainHeight - 1); x++)
			{
				for (z = 0; z < (terrainWidth - 1); z++)
				{
					// Two triangles per cell share the edge from (x+1,z) to (x,z+1) and are wound
					// in the same direction.
					tPolys[index++] = (x * terrainWidth) + z;
					tPolys[index++] = ((x + 1) * terrainWidth) + z;
					tPolys[index++] = (x * terrainWidth) + z + 1;
					tPolys[index++] = ((x + 1) * terrainWidth) + z;
					tPolys[index++] = ((x + 1) * terrainWidth) + z + 1;
					tPolys[index++] = (x * terrainWidth) + z + 1;
				}
			}
		}
		else
		{
			for (x = 0; x < (terrainHeight - 1); x++)
			{
				for (z = 0; z < (terrainWidth - 1); z++)
				{
					// The quad's corners run around the cell in the same direction as the
					// triangles above.
					tPolys[index++] = (x * terrainWidth) + z;
					tPolys[index++] = ((x + 1) * terrainWidth) + z;
					tPolys[index++] = ((x + 1) * terrainWidth) + z + 1;
					tPolys[index++] = (x * terrainWidth) + z + 1;
				}
			}
		}
		try
		{
			sw = new StreamWriter(objName);
			sw.WriteLine("# Unity terrain OBJ File");
			for (n = 0; n < tVertices.Length; n++)
			{
				StringBuilder sb = new StringBuilder("v ", 20);
				// Invariant culture keeps '.' as the decimal separator whatever the machine's
				// locale is.
				sb.Append(tVertices[n].x.ToString(CultureInfo.InvariantCulture.NumberFormat)).Append(" ").Append(tVertices[n].y.ToString(CultureInfo.InvariantCulture.NumberFormat)).Append(" ").Append(tVertices[n].z.ToString(CultureInfo.InvariantCulture.NumberFormat));
				sw.WriteLine(sb);
			}
			for (n = 0; n < tUV.Length; n++)
			{
				StringBuilder sb = new StringBuilder("vt ", 22);
				sb.Append(tUV[n].x.ToString(CultureInfo.InvariantCulture.NumberFormat)).Append(" ").Append(tUV[n].y.ToString(CultureInfo.InvariantCulture.NumberFormat));
				sw.WriteLine(sb);
			}
			if (saveFormat == Export_Terrain.SaveFormat.Triangles)
			{
				for (n = 0; n < tPolys.Length; n += 3)
				{
					StringBuilder sb = new StringBuilder("f ", 43);
					// OBJ indices start at 1, hence the +1; each corner uses one number for vertex
					// and UV because both arrays share one layout.
					sb.Append(tPolys[n] + 1).Append("/").Append(tPolys[n] + 1).Append(" ").Append(tPolys[n + 1] + 1).Append("/").Append(tPolys[n + 1] + 1).Append(" ").Append(tPolys[n + 2] + 1).Append("/").Append(tPolys[n + 2] + 1);
					sw.WriteLine(sb);
				}
			}
			else
			{
				for (n = 0; n < tPolys.Length; n += 4)
				{
					StringBuilder sb = new StringBuilder("f ", 57);
					sb.Append(tPolys[n] + 1).Append("/").Append(tPolys[n] + 1).Append(" ").Append(tPolys[n + 1] + 1).Append("/").Append(tPolys[n + 1] + 1).Append(" ").Append(tPolys[n + 2] + 1).Append("/").Append(tPolys[n + 2] + 1).Append(" ").Append(tPolys[n + 3] + 1).Append("/").Append(tPolys[n + 3] + 1);
					sw.WriteLine(sb);
				}
			}
			sw.Close();
		}
		catch (Exception e)
		{
			// On failure, any partly written file is closed and kept on disk, and the error is
			// only logged.
			if (sw != null)
			{
				sw.Close();
			}
			Debug.Log("Error saving file: " + e.Message);
		}
	}

	public void Main ()
	{
	}
}
