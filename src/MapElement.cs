/*
 * Represents one province as a node in a graph of connected provinces, exposing neighbours and
 * position through IPathNode. Whether it can be attacked depends on its neighbours: an unconquered
 * province touching a conquered one shows its attack sprite and allows a fight. AttackProvince
 * opens the shared MapAttackMenu for it, and ConquerProvince or SurrenderProvince flip the
 * conquered flag and refresh this province and its neighbours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapElement : MonoBehaviour, IPathNode<MapElement>
{
    public List<MapElement> connections;
    public static int pnIndex;

    public int ElementId;
    public bool conquered;

    public int EnemyPresetId;
    public MapArmyPreset enemyPreset;

    public GameObject attackSprite;
    public GameObject conqueredSprite;

    public CustomRaceSprite customFlag;

    public MapAttackMenu popupMenu;

    public bool isCapitol;

    public ArmySettings.Race race;

    protected Game_Resources gameResources;

 

    public bool Invalid
    {
        get { return false; }
    }

    public List<MapElement> Connections
    {
        get { return connections; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    void Awake()
    {
        // Must be set before FixSameRace, which reads the player's race.
        gameResources = Game_Resources.FindGameResources();
        FixSameRace();
    }

    /// <summary>
    /// Uses the same race mapping as MapAttackMenu.FillAttackMenu, then applies the race even when
    /// unchanged, so flag and sprites are always refreshed.
    /// </summary>
    public void FixSameRace()
    {
        if (gameResources.playerRace == race)
        {
            switch (gameResources.playerRace)
            {
                case ArmySettings.Race.Egiptians:
                    race = ArmySettings.Race.Romans;
                    break;
                case ArmySettings.Race.Romans:
                    race = ArmySettings.Race.Gauls;
                    break;
                case ArmySettings.Race.Gauls:
                    race = ArmySettings.Race.Romans;
                    break;
            }
        }

        ChangeProvinceRace(race);
    }

    public void Start()
    {

    }

    public void ChangeProvinceRace(ArmySettings.Race newRace) 
    {
        race = newRace;
        customFlag.updateSpriteManual(race);
        UpdateProvinceSprites();
    }

    public void UpdateProvinceSprites()
    {
        // A conquered province shows its sprite at full size (the player's capital at 1.5); an
        // unowned one shows it at 0.8 scale.
        if (conquered)
        {
            conqueredSprite.transform.localScale = isCapitol ? new Vector3(1.5f, 1.5f, 1.5f) : new Vector3(1.0f,1.0f, 1.0f);
            customFlag.SetPortraitAuto();
            conqueredSprite.SetActive(true);
            attackSprite.SetActive(false);
        }
        else
        {
            conqueredSprite.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            conqueredSprite.SetActive(true);
            attackSprite.SetActive(false);
        }
            
        // The attack sprite replaces the conquered one only when this province is unconquered and
        // at least one neighbour is conquered.
        foreach(MapElement mapElem in connections)
        {
            if(mapElem.conquered && !conquered)
                {
                conqueredSprite.SetActive(false);
                attackSprite.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Same neighbour test as the attack sprite in UpdateProvinceSprites.
    /// </summary>
    public bool IsFightEnabled()
    {
        foreach (MapElement mapElem in connections)
        {
            if (mapElem.conquered && !conquered)
            {
                return true;
            }
        }

        return false;
    }

    void Update()
    {
    }

    public void AttackProvince()
    {
         // A province without an enemyPreset opens no menu.
         if (enemyPreset != null)
        {
            popupMenu.FillAttackMenu(this, enemyPreset);
            popupMenu.gameObject.SetActive(true);
        }
    }

    public void ConquerProvince()
    {
        // Neighbours are refreshed too because their attack sprite depends on this flag; null
        // entries are skipped.
        conquered = true;
        UpdateProvinceSprites();
        foreach (MapElement mapElem in connections)
        {
            if (mapElem)
            {
                mapElem.UpdateProvinceSprites();
            }
        }
    }

    public void SurrenderProvince()
    {
        conquered = false;
        UpdateProvinceSprites();
        foreach(MapElement mapElem in connections)
        {
            if (mapElem)
            {
                mapElem.UpdateProvinceSprites();
            }
        }
    }

}
