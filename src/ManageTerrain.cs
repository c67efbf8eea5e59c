/*
 * On Start, reshapes the active terrain to follow objects named terr. For each heightmap sample it
 * casts a ray straight down from height 5000, keeps the height of any hit whose collider is named
 * terr, and writes the whole heightmap back in a single call.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ManageTerrain : MonoBehaviour{
	public void Start(){
		RaycastHit[] hits=null;		
		
		int heightmapWidth = Terrain.activeTerrain.terrainData.heightmapWidth;
		int  heightmapHeight = Terrain.activeTerrain.terrainData.heightmapHeight;
		
		// World units per heightmap sample; for example, a terrain 500 wide with 513 samples gives
		// about 0.98.
		float xInd = Terrain.activeTerrain.terrainData.size.x / (heightmapWidth - 1);
		float zInd = Terrain.activeTerrain.terrainData.size.z / (heightmapHeight - 1);
		
		//Obtener todos los puntos de la altura del terreno.
		float[,] final_height = Terrain.activeTerrain.terrainData.GetHeights(0,0,heightmapWidth,heightmapHeight);
		
		//altura maxima ficticia para tirar los rayos.
		int maxHeight=5000;
		int i = 0;
		for(; i < heightmapWidth; i++){
			int j = 0;
			for(; j < heightmapHeight; j++){
						
				//Realizar los rayos para revisar si hacen contacto con la carretera, y guardar ese punto en el array.
				hits = Physics.RaycastAll(new Vector3(j*xInd, maxHeight, i*zInd), new Vector3(0, -1.0f, 0), maxHeight);
					int k = 0;
					for(; k < hits.Length; k++){
						RaycastHit hit = hits[k];
						string colliderName = hit.collider.name;
						if((colliderName=="terr")){
							print("hola");
							//guardamos las alturas reales donde estan las carreteras o rios.
							final_height.SetValue(hit.point.y / Terrain.activeTerrain.terrainData.size.y, i, j);
						}
					}
				
			}
		}
			
		//seteamos las alturas obtenidas en los rayos.
		Terrain.activeTerrain.terrainData.SetHeights(0, 0, final_height);
	}
	
	public void Main(){
	}

}
