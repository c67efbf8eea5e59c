using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolsTests
{
	public ToolsTests()
	{
		Engine.Reset();
	}

	private static string Temp(string name)
	{
		string path = Path.Combine(Path.GetTempPath(), "racing-tests-" + name);
		File.Delete(path);
		return path;
	}

	private static Export_Terrain Exporter(float[,] heights, string objName)
	{
		GameObject land = new GameObject("Terrain");
		Terrain terrain = land.AddComponent<Terrain>();
		terrain.terrainData = new TerrainData { heights = heights, size = new Vector3(20, 10, 20) };
		Export_Terrain export = land.AddComponent<Export_Terrain>();
		export.terrain = terrain;
		export.objName = objName;
		return export;
	}

	[Fact]
	public void TerrainExportWritesTheHeightmapAsTriangles()
	{
		string obj = Temp("terrain.obj");
		Exporter(new float[,] { { 0, 0, 0 }, { 0, 0.5f, 0 }, { 0, 0, 1 } }, obj);
		Engine.Step(0.02f);
		string[] lines = File.ReadAllLines(obj);
		Assert.Equal("# Unity terrain OBJ File", lines[0]);
		Assert.Equal(9, System.Array.FindAll(lines, l => l.StartsWith("v ")).Length);
		Assert.Contains("v 10 5 10", lines);
		Assert.Contains("v 20 10 20", lines);
		Assert.Equal(8, System.Array.FindAll(lines, l => l.StartsWith("f ")).Length);
		Assert.Equal("f 1/1 4/4 2/2", System.Array.Find(lines, l => l.StartsWith("f ")));
	}
}
