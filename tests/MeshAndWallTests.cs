/*
 * Checks the mesh and wall components after their start or activation has run: procedural cube and
 * tetrahedron geometry, texture tiling from scale and texture size, and the wall configurator's
 * texture, tag and physic material for each wall type. Objects are built in a reset scene with
 * their fields set, then activated or run for one 0.02 s frame before the asserts.
 */
using UnityEngine;
using Xunit;
using static Example;

public class MeshAndWallTests
{
    [Fact]
    public void ProceduralCubeBuildsTwentyFourVerticesWithDiffuseOnStart()
    {
        Host.Reset(null, "scene");
        GameObject cube = new GameObject("Cube");
        cube.AddComponent<SimpleProceduralCube>();
        Run.For(0.02f);
        Mesh mesh = cube.GetComponent<MeshFilter>().mesh;
        // 24 vertices are four for each of six faces; 36 indices are two triangles of three per
        // face.
        Assert.Equal(24, mesh.vertices.Length);
        Assert.Equal(36, mesh.triangles.Length);
        Assert.Equal(24, mesh.uv.Length);
        Assert.Equal("Diffuse", cube.GetComponent<Renderer>().material.shader.name);
    }

    [Fact]
    public void TetrahedronRebuildsSharedOrSeparateVertices()
    {
        Host.Reset(null, "scene");
        TetrahedronUV tetrahedron = new GameObject("Tetrahedron").AddComponent<TetrahedronUV>();
        tetrahedron.Rebuild();
        // Separate vertices are three for each of four faces; shared mode keeps four corners,
        // still with four triangles of three indices.
        Assert.Equal(12, tetrahedron.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        tetrahedron.sharedVertices = true;
        tetrahedron.Rebuild();
        Mesh mesh = tetrahedron.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(4, mesh.vertices.Length);
        Assert.Equal(12, mesh.triangles.Length);
    }

    [Fact]
    public void TilingFollowsScaleAndTextureAspect()
    {
        Host.Reset(null, "scene");
        GameObject wall = Make("Wall", null, Vector3.zero);
        wall.transform.localScale = new Vector3(4, 2, 1);
        wall.AddComponent<MeshRenderer>();
        TextureTilingController tiling = wall.AddComponent<TextureTilingController>();
        tiling.texture = new Texture { width = 256, height = 128 };
        // Activated only after the texture is set; the test expects tiling of 2 by 2 for a 4 by 2
        // wall and a 256 by 128 texture, and that texture as _MainTex.
        wall.SetActive(true);
        Run.For(0.02f);
        Material material = wall.GetComponent<Renderer>().material;
        Assert.Equal(2, material.mainTextureScale.x, 4);
        Assert.Equal(2, material.mainTextureScale.y, 4);
        Assert.Same(tiling.texture, material.GetTexture("_MainTex"));
    }

    [Theory]
    [InlineData(WallConfigurator.WallType.wall, false, "Wall", true)]
    [InlineData(WallConfigurator.WallType.gravityWall, false, "GravityWall", false)]
    [InlineData(WallConfigurator.WallType.teleportPlatform, false, "Teleport", true)]
    [InlineData(WallConfigurator.WallType.wall, true, "Wall", false)]
    public void WallConfiguratorSetsTextureTagAndFriction(WallConfigurator.WallType type, bool floor, string tag, bool zeroFriction)
    {
        Host.Reset(null, "scene");
        PhysicMaterial zero = new PhysicMaterial();
        // Registered under ZeroFriction; the test expects it on plain walls and teleport
        // platforms, and no material on gravity walls or floors.
        Host.Register("ZeroFriction", zero);
        // One texture per wall type in the enum's order, so textures[(int)type] is the expected
        // one.
        Texture[] textures = { new Texture { width = 1, height = 1 }, new Texture { width = 2, height = 1 }, new Texture { width = 1, height = 2 } };
        GameObject wall = Make("Wall", null, Vector3.zero);
        wall.AddComponent<BoxCollider>();
        GameObject face = Make("Face", wall.transform, Vector3.zero);
        face.AddComponent<MeshRenderer>();
        TextureTilingController tiling = face.AddComponent<TextureTilingController>();
        WallConfigurator configurator = wall.AddComponent<WallConfigurator>();
        configurator.wallType = type;
        configurator.isFloor = floor;
        configurator.wallTexture = textures[0];
        configurator.gravityWallTexture = textures[1];
        configurator.teleportPlatformTexture = textures[2];
        wall.SetActive(true);
        // No frame is run: by the time SetActive returns, the configurator has set the child's
        // tiling texture, its material, the tag and the collider material.
        Assert.Same(textures[(int)type], tiling.texture);
        Assert.Same(textures[(int)type], face.GetComponent<Renderer>().material.GetTexture("_MainTex"));
        Assert.Equal(tag, wall.tag);
        Assert.Same(zeroFriction ? zero : null, wall.GetComponent<BoxCollider>().material);
    }
}
