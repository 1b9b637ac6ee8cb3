/*
 * Sets up a wall piece in the editor and at Awake. Floors and gravity walls get no collider physic
 * material, and all others get the ZeroFriction resource. Then the texture for the chosen type
 * goes to every TextureTilingController on this object and its children, each one retiles, and the
 * object's tag is set to match.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WallConfigurator : MonoBehaviour {

    public enum WallType
    {
        wall,
        gravityWall,
        teleportPlatform,
    }


    public WallType wallType = WallType.wall;
    public bool isFloor = false;
    public Texture wallTexture;
    public Texture gravityWallTexture;
    public Texture teleportPlatformTexture;

    void Awake()
    {
        UpdateWalls();
    }

    public void UpdateWalls()
    {
        if (isFloor || wallType == WallType.gravityWall)
        {
            // The object needs a BoxCollider, because GetComponent's result is used directly.
            GetComponent<BoxCollider>().material = null;
        }
        else
        {
            // The as cast yields null if the resource is missing or not a PhysicMaterial, which
            // leaves the collider without a material.
            GetComponent<BoxCollider>().material = Resources.Load("ZeroFriction") as PhysicMaterial;
        }

        switch (wallType)
        {
            case WallType.wall:
                {
                    // GetComponentsInChildren also includes this object's own components, but by
                    // default skips inactive children.
                    foreach (TextureTilingController tt in GetComponentsInChildren<TextureTilingController>())
                    {
                        tt.texture = wallTexture;
                        tt.UpdateTiling();
                    }

                    // Update the tag
                    tag = "Wall";
                    break;
                }
            case WallType.gravityWall:
                {
                    foreach (TextureTilingController tt in GetComponentsInChildren<TextureTilingController>())
                    {
                        tt.texture = gravityWallTexture;
                        tt.UpdateTiling();
                    }

                    // Update the tag
                    tag = "GravityWall";
                    break;
                }
            case WallType.teleportPlatform:
                {
                    foreach (TextureTilingController tt in GetComponentsInChildren<TextureTilingController>())
                    {
                        tt.texture = teleportPlatformTexture;
                        tt.UpdateTiling();
                    }

                    // Update the tag
                    tag = "Teleport";
                    break;
                }
            // This is reached only for values outside the three declared members.
            default:
                {
                    break;
                }
        }
    }
}
