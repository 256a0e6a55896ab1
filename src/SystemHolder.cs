using UnityEngine;

/// <summary>
/// The MonoBehaviour that Unity calls: it owns the world and starts the game's systems.
/// </summary>
public class SystemHolder : MonoBehaviour {
    public static SystemHolder instance;

    public World world;
    public LevelGeneratorSystem levelGenerator;
    public int levelWidth = 12;
    public int levelHeight = 8;

    public void Awake() {
        instance = this;
        world = new World();
        InventoryItemPrototypes.instance = new InventoryItemPrototypes();
        levelGenerator = new LevelGeneratorSystem();
        levelGenerator.generate(levelWidth, levelHeight);
    }

    public void Update() {
        NodeLogic.updateIfNeeded(world);
    }
}
