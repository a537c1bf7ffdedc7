using UnityEngine;

public class TerrainSurface
{
    public static float[] GetTextureMix(Terrain terrain, Vector3 worldPos)
    {
        // returns an array containing the relative mix of textures on the main terrain at this world position.

        // The number of values in the array will equal the number of terrain textures added to the current terrain

        TerrainData terrainData = terrain.terrainData;
        Vector3 terrainPos = terrain.transform.position;

        // calculate which splat map cell the worldPos falls within
        int mapX = (int)(((worldPos.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth);
        int mapZ = (int)(((worldPos.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight);

        // get the splat data for this cell as a 1x1xN 3d array (where N = number of textures)
        float[,,] splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);

        // extract the 3D array data to a 1D array:
        float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

        for (int n = 0; n < cellMix.Length; n++)
        {
            cellMix[n] = splatmapData[0, 0, n];
        }
        
        return cellMix;
    }

    public static Texture2D GetMainTexture(Terrain terrain, Vector3 worldPos)
    {
        // Calculate the mix
        float[] mix = GetTextureMix(terrain, worldPos);

        // Only a strictly greater weight wins, so the first layer wins ties, and layer 0 is
        // returned when every weight is zero.
        float maxMix = 0;
        int maxIndex = 0;
        // loop through each mix value and find the maximum
        for (int n = 0; n < mix.Length; n++)
        {
            if (mix[n] > maxMix)
            {
                maxIndex = n;
                maxMix = mix[n];
            }
        }

        // Return the texture
        return terrain.terrainData.terrainLayers[maxIndex].diffuseTexture;
    }
}
