using System;
using System.Collections.Generic;

/// <summary>
/// A box on the map: its column x, its type and what it carries. While its energy crosses the laws,
/// crossEquipmentList holds the law cells it has passed and isAbsorb tells that one took it in.
/// </summary>
[Serializable]
public class BoxEntity
{
    public int x;
    public BoxType type;
    public Elixir elixir;
    public Equipment equipment;
    public EnemyEntity enemy;

    [NonSerialized]
    public List<EquipmentEachBox> crossEquipmentList = new List<EquipmentEachBox>();
    [NonSerialized]
    public bool isAbsorb;

    /// <summary>
    /// Runs every day: an enemy strikes the player.
    /// </summary>
    public void Exe()
    {
        if (type == BoxType.Enemy)
        {
            PlayerEntity.instanse.Hurt(enemy.attack);
        }
    }
}
