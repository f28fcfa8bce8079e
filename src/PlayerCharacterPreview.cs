/*
 * Shows at most one character model at a time in a player's lobby preview by toggling a fixed set
 * of scene objects. A fighter choice enables only the matching fighter object, and a builder
 * choice enables only the builder object. HideCharacter turns all of them off, as Awake does
 * before any choice is made.
 */
using UnityEngine;

public class PlayerCharacterPreview : MonoBehaviour
{
    [Header("Fighters' objects")]
    public GameObject FighterMattias;
    public GameObject FighterAtos;
    public GameObject FighterLuna;
    public GameObject FighterAetnea;

    [Header("Builders' objects")]
    public GameObject BuilderMagicBud;

    void Awake()
    {
        // Hide all characters at the beginning
        HideCharacter();
    }

    // === PUBLIC METHODS ====

    public void ChangeCharacter(FighterSetup.PlayerCharacter character)
    {
        // Each object is enabled by comparing the choice with its enum value, so a character with
        // no matching object leaves every fighter hidden.
        FighterMattias.SetActive(character == FighterSetup.PlayerCharacter.Mattias);
        FighterAtos.SetActive(character == FighterSetup.PlayerCharacter.Atos);
        FighterLuna.SetActive(character == FighterSetup.PlayerCharacter.Luna);
        FighterAetnea.SetActive(character == FighterSetup.PlayerCharacter.Aetna);

        BuilderMagicBud.SetActive(false);
    }

    public void ChangeCharacter(BuilderSetup.PlayerCharacter character)
    {
        FighterMattias.SetActive(false);
        FighterAtos.SetActive(false);
        FighterLuna.SetActive(false);
        FighterAetnea.SetActive(false);

        BuilderMagicBud.SetActive(character == BuilderSetup.PlayerCharacter.MagicBud);
    }

    public void HideCharacter()
    {
        FighterMattias.SetActive(false);
        FighterAtos.SetActive(false);
        FighterLuna.SetActive(false);
        FighterAetnea.SetActive(false);

        BuilderMagicBud.SetActive(false);
    }
}
