/*
 * Shared enums and delegate types for the DigitalOpus.MB.Core namespace; the file holds
 * declarations only and no logic.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

namespace DigitalOpus.MB.Core
{
public enum MB_OutputOptions {
	bakeIntoPrefab, bakeMeshsInPlace, bakeTextureAtlasesOnly,
	bakeIntoSceneObject
}

public enum MB_ObjsToCombineTypes {prefabOnly, sceneObjOnly, dontCare}

public enum MB2_OutputOptions {bakeIntoSceneObject, bakeMeshAssetsInPlace, bakeIntoPrefab}


public delegate void ProgressUpdateDelegate(string msg, float progress);
/// <summary>
/// Same signature as ProgressUpdateDelegate except that it hands a bool back to the caller.
/// </summary>
public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress);

public enum MB_RenderType
{
	meshRenderer,
	skinnedMeshRenderer
}

public enum MB2_LightmapOptions
{
	preserve_current_lightmapping,
	ignore_UV2,
	copy_UV2_unchanged,
	generate_new_UV2_layout,
	copy_UV2_unchanged_to_separate_rects
}

public enum MB2_ValidationLevel{none, quick, robust}

/// <summary>
/// Values count up from 0 in declared order, so none is 0 and each later level has a larger value.
/// </summary>
public enum MB2_LogLevel{none, error, warn, info, debug, trace}

public enum MB2_PackingAlgorithmEnum
{
	UnitysPackTextures,
	MeshBakerTexturePacker,
	MeshBakerTexturePacker_Fast,
	MeshBakerTexturePacker_Horizontal,
    MeshBakerTexturePacker_Vertical
}

}
