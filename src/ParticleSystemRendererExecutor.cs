/*
 * Writes stored property values onto one ParticleSystemRenderer each time the action runs.
 * itemTable is the work list: each row carries a property id (itemNameUin) and a value key
 * (itemNumber). DoAction walks the rows in order and uses the id to choose one of fifteen typed
 * lists. It then finds the first entry in that list whose uin equals the row's key and assigns
 * that entry's value to the matching renderer property. Rows act independently, except that a
 * later row for the same property overwrites the value an earlier row set.
 */
using System.Collections.Generic;
using ACCESS;
using ACCESS.Action;
using ACCESS.Attributes;
using UnityEngine;

[Group("ParticleSystemRenderer")]
public class ParticleSystemRendererExecutor : AccessActionBase
{
    /// <summary>
    /// Renderer that every matched row writes to. It is dereferenced only when a row finds a
    /// matching value entry, so with a null target an empty or non-matching itemTable still runs
    /// without error.
    /// </summary>
    [SerializeField]
    private ParticleSystemRenderer targetParticleSystemRenderer;
    /// <summary>
    /// Ordered rows processed by DoAction. Order only matters when two rows target the same
    /// property; then the later row's value is the one left on the renderer.
    /// </summary>
    [SerializeField]
    private List<ItemTable> itemTable = new List<ItemTable>();
    /// <summary>
    /// Holds the same fifteen property ids that appear as case labels in DoAction, one per typed
    /// value list below.
    /// </summary>
    private int[] ObjectUins = new int[]{1693473800,-565049783,1230697761,1045622850,105669360,1156921180,1464138537,112788856,507507981,219068775,-1492439740,1039992094,1378269451,977556208,1611007399};
    /// <summary>
    /// Each typed list stores candidate values for one renderer property, and an entry is picked
    /// when its uin equals a row's itemNumber. If one list holds duplicate uins, only the first of
    /// them is ever used.
    /// </summary>
    [SerializeField]
    private List<VariableDataFloatcameraVelocityScale> VariableDataFloatcameraVelocityScaleItems = new List<VariableDataFloatcameraVelocityScale>();
    [SerializeField]
    private List<VariableDataBoolcastShadows> VariableDataBoolcastShadowsItems = new List<VariableDataBoolcastShadows>();
    [SerializeField]
    private List<VariableDataBoolenabled> VariableDataBoolenabledItems = new List<VariableDataBoolenabled>();
    [SerializeField]
    private List<VariableDataFloatlengthScale> VariableDataFloatlengthScaleItems = new List<VariableDataFloatlengthScale>();
    [SerializeField]
    private List<VariableDataTransformlightProbeAnchor> VariableDataTransformlightProbeAnchorItems = new List<VariableDataTransformlightProbeAnchor>();
    [SerializeField]
    private List<VariableDataMaterialmaterial> VariableDataMaterialmaterialItems = new List<VariableDataMaterialmaterial>();
    [SerializeField]
    private List<VariableDataMaterialArraymaterials> VariableDataMaterialArraymaterialsItems = new List<VariableDataMaterialArraymaterials>();
    [SerializeField]
    private List<VariableDataFloatmaxParticleSize> VariableDataFloatmaxParticleSizeItems = new List<VariableDataFloatmaxParticleSize>();
    [SerializeField]
    private List<VariableDataMeshmesh> VariableDataMeshmeshItems = new List<VariableDataMeshmesh>();
    [SerializeField]
    private List<VariableDataBoolreceiveShadows> VariableDataBoolreceiveShadowsItems = new List<VariableDataBoolreceiveShadows>();
    [SerializeField]
    private List<VariableDataParticleSystemRenderModerenderMode> VariableDataParticleSystemRenderModerenderModeItems = new List<VariableDataParticleSystemRenderModerenderMode>();
    [SerializeField]
    private List<VariableDataMaterialsharedMaterial> VariableDataMaterialsharedMaterialItems = new List<VariableDataMaterialsharedMaterial>();
    [SerializeField]
    private List<VariableDataMaterialArraysharedMaterials> VariableDataMaterialArraysharedMaterialsItems = new List<VariableDataMaterialArraysharedMaterials>();
    [SerializeField]
    private List<VariableDataBooluseLightProbes> VariableDataBooluseLightProbesItems = new List<VariableDataBooluseLightProbes>();
    [SerializeField]
    private List<VariableDataFloatvelocityScale> VariableDataFloatvelocityScaleItems = new List<VariableDataFloatvelocityScale>();
    /// <summary>
    /// Applies each eligible row of itemTable to targetParticleSystemRenderer. Cost is rows times
    /// list length, because each row scans its chosen list linearly until the first match.
    /// </summary>
    public override void DoAction(params object[] data)
    {
        // Count is read once into len, so the loop bound is fixed for the duration of this call.
        for(int k = 0,len = itemTable.Count; k < len; k++)
        {
            var item = itemTable[k];
            // Rows flagged as method are passed over here and never set a property, whatever their
            // id.
            if(item.method)
                continue;
            // The id selects both the typed list to search and the renderer property to write. An
            // id with no case label matches nothing in the switch, and that row does nothing.
            switch (item.itemNameUin)
            {
                // Worked case: a row with itemNameUin 1693473800 and itemNumber 3 scans
                // VariableDataFloatcameraVelocityScaleItems. If the entry with uin 3 holds 0.5,
                // cameraVelocityScale becomes 0.5. If no entry has uin 3, the renderer keeps its
                // current value.
                case 1693473800:
                    for(int i = 0 , length = VariableDataFloatcameraVelocityScaleItems.Count; i < length; i++)
                    {
                        if(VariableDataFloatcameraVelocityScaleItems[i].uin == item.itemNumber)
                        {
                            // The float is written straight through; no clamping or validation
                            // happens on this side.
                            this.targetParticleSystemRenderer.cameraVelocityScale = VariableDataFloatcameraVelocityScaleItems[i].cameraVelocityScale;
                            // Stops at the first matching entry, so later entries with the same
                            // uin are ignored.
                            break;
                        }
                    }
                // Leaves the switch and moves on to the next row. Every case ends this way, so no
                // case runs into another.
                break;
                case 1464138537:
                    for(int i = 0 , length = VariableDataBoolcastShadowsItems.Count; i < length; i++)
                    {
                        if(VariableDataBoolcastShadowsItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.castShadows = VariableDataBoolcastShadowsItems[i].castShadows;
                            break;
                        }
                    }
                break;
                // enabled toggles only whether the renderer draws; the particle simulation itself
                // is a separate component and is not touched here.
                case 112788856:
                    for(int i = 0 , length = VariableDataBoolenabledItems.Count; i < length; i++)
                    {
                        if(VariableDataBoolenabledItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.enabled = VariableDataBoolenabledItems[i].enabled;
                            break;
                        }
                    }
                break;
                // Same scan-and-assign pattern as above, here for lengthScale. Between cases only
                // the searched list and the assigned property differ.
                case -565049783:
                    for(int i = 0 , length = VariableDataFloatlengthScaleItems.Count; i < length; i++)
                    {
                        if(VariableDataFloatlengthScaleItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.lengthScale = VariableDataFloatlengthScaleItems[i].lengthScale;
                            break;
                        }
                    }
                break;
                case 1611007399:
                    for(int i = 0 , length = VariableDataTransformlightProbeAnchorItems.Count; i < length; i++)
                    {
                        if(VariableDataTransformlightProbeAnchorItems[i].uin == item.itemNumber)
                        {
                            // Assigns the stored Transform reference as is; an entry holding no
                            // Transform writes null.
                            this.targetParticleSystemRenderer.lightProbeAnchor = VariableDataTransformlightProbeAnchorItems[i].lightProbeAnchor;
                            break;
                        }
                    }
                break;
                case 1230697761:
                    for(int i = 0 , length = VariableDataFloatmaxParticleSizeItems.Count; i < length; i++)
                    {
                        if(VariableDataFloatmaxParticleSizeItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.maxParticleSize = VariableDataFloatmaxParticleSizeItems[i].maxParticleSize;
                            break;
                        }
                    }
                break;
                case 105669360:
                    for(int i = 0 , length = VariableDataMeshmeshItems.Count; i < length; i++)
                    {
                        if(VariableDataMeshmeshItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.mesh = VariableDataMeshmeshItems[i].mesh;
                            break;
                        }
                    }
                break;
                case 507507981:
                    for(int i = 0 , length = VariableDataBoolreceiveShadowsItems.Count; i < length; i++)
                    {
                        if(VariableDataBoolreceiveShadowsItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.receiveShadows = VariableDataBoolreceiveShadowsItems[i].receiveShadows;
                            break;
                        }
                    }
                break;
                case 1156921180:
                    for(int i = 0 , length = VariableDataParticleSystemRenderModerenderModeItems.Count; i < length; i++)
                    {
                        if(VariableDataParticleSystemRenderModerenderModeItems[i].uin == item.itemNumber)
                        {
                            // renderMode takes the stored ParticleSystemRenderMode enum value
                            // unchanged.
                            this.targetParticleSystemRenderer.renderMode = VariableDataParticleSystemRenderModerenderModeItems[i].renderMode;
                            break;
                        }
                    }
                break;
                case 1039992094:
                    for(int i = 0 , length = VariableDataMaterialsharedMaterialItems.Count; i < length; i++)
                    {
                        if(VariableDataMaterialsharedMaterialItems[i].uin == item.itemNumber)
                        {
                            // sharedMaterial and material are separate cases with separate lists,
                            // so a row reaches one of the two properties through its id, never
                            // both.
                            this.targetParticleSystemRenderer.sharedMaterial = VariableDataMaterialsharedMaterialItems[i].sharedMaterial;
                            break;
                        }
                    }
                break;
                case 977556208:
                    for(int i = 0 , length = VariableDataMaterialArraysharedMaterialsItems.Count; i < length; i++)
                    {
                        if(VariableDataMaterialArraysharedMaterialsItems[i].uin == item.itemNumber)
                        {
                            // The array reference held by the entry is handed to the
                            // sharedMaterials setter; an entry with no array passes null.
                            this.targetParticleSystemRenderer.sharedMaterials = VariableDataMaterialArraysharedMaterialsItems[i].sharedMaterials;
                            break;
                        }
                    }
                break;
                case -1492439740:
                    for(int i = 0 , length = VariableDataMaterialmaterialItems.Count; i < length; i++)
                    {
                        if(VariableDataMaterialmaterialItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.material = VariableDataMaterialmaterialItems[i].material;
                            break;
                        }
                    }
                break;
                case 1378269451:
                    for(int i = 0 , length = VariableDataMaterialArraymaterialsItems.Count; i < length; i++)
                    {
                        if(VariableDataMaterialArraymaterialsItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.materials = VariableDataMaterialArraymaterialsItems[i].materials;
                            break;
                        }
                    }
                break;
                case 219068775:
                    for(int i = 0 , length = VariableDataBooluseLightProbesItems.Count; i < length; i++)
                    {
                        if(VariableDataBooluseLightProbesItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.useLightProbes = VariableDataBooluseLightProbesItems[i].useLightProbes;
                            break;
                        }
                    }
                break;
                case 1045622850:
                    for(int i = 0 , length = VariableDataFloatvelocityScaleItems.Count; i < length; i++)
                    {
                        if(VariableDataFloatvelocityScaleItems[i].uin == item.itemNumber)
                        {
                            this.targetParticleSystemRenderer.velocityScale = VariableDataFloatvelocityScaleItems[i].velocityScale;
                            break;
                        }
                    }
                break;
            }
        }
    }

    /// <summary>
    /// One work row. itemNameUin picks the property case in DoAction, itemNumber is compared with
    /// each entry's uin, and method makes DoAction skip the row.
    /// </summary>
    [System.Serializable]
    private class ItemTable
    {
        public int itemNameUin;
        public int itemNumber;
        public bool method;
        public bool opened;
    }
    /// <summary>
    /// Each VariableData class pairs a hidden uin key with one value typed like its renderer
    /// property. DoAction reads the uin to match rows and the value to assign.
    /// </summary>
    [System.Serializable]
    private class VariableDataFloatcameraVelocityScale  		
    {
        /// <summary>
        /// Hidden from the inspector but still serialized as a public field, so the key persists
        /// with the component while only the value is shown for editing.
        /// </summary>
        [HideInInspector]
        public int uin;    				
        public float cameraVelocityScale;
    }
    [System.Serializable]
    private class VariableDataBoolcastShadows  		
    {
        [HideInInspector]
        public int uin;    				
        public bool castShadows;
    }
    [System.Serializable]
    private class VariableDataBoolenabled  		
    {
        [HideInInspector]
        public int uin;    				
        public bool enabled;
    }
    [System.Serializable]
    private class VariableDataFloatlengthScale  		
    {
        [HideInInspector]
        public int uin;    				
        public float lengthScale;
    }
    [System.Serializable]
    private class VariableDataTransformlightProbeAnchor  		
    {
        [HideInInspector]
        public int uin;    				
        public Transform lightProbeAnchor;
    }
    [System.Serializable]
    private class VariableDataMaterialmaterial  		
    {
        [HideInInspector]
        public int uin;    				
        public Material material;
    }
    [System.Serializable]
    private class VariableDataMaterialArraymaterials  		
    {
        [HideInInspector]
        public int uin;    				
        public Material[]materials;
    }
    [System.Serializable]
    private class VariableDataFloatmaxParticleSize  		
    {
        [HideInInspector]
        public int uin;    				
        public float maxParticleSize;
    }
    [System.Serializable]
    private class VariableDataMeshmesh  		
    {
        [HideInInspector]
        public int uin;    				
        public Mesh mesh;
    }
    [System.Serializable]
    private class VariableDataBoolreceiveShadows  		
    {
        [HideInInspector]
        public int uin;    				
        public bool receiveShadows;
    }
    [System.Serializable]
    private class VariableDataParticleSystemRenderModerenderMode  		
    {
        [HideInInspector]
        public int uin;    				
        public ParticleSystemRenderMode renderMode;
    }
    [System.Serializable]
    private class VariableDataMaterialsharedMaterial  		
    {
        [HideInInspector]
        public int uin;    				
        public Material sharedMaterial;
    }
    [System.Serializable]
    private class VariableDataMaterialArraysharedMaterials  		
    {
        [HideInInspector]
        public int uin;    				
        public Material[] sharedMaterials;
    }
    [System.Serializable]
    private class VariableDataBooluseLightProbes  		
    {
        [HideInInspector]
        public int uin;    				
        public bool useLightProbes;
    }
    [System.Serializable]
    private class VariableDataFloatvelocityScale  		
    {
        [HideInInspector]
        public int uin;    				
        public float velocityScale;
    }
}
