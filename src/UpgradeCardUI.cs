/*
 * Shows one card's stats from the config tables and the player's save, and upgrades it. SetupData
 * decides from the id whether the card is a hero or a skill card, stores the id and draws the
 * panel through UpdateUI. UpdateUI reads the current level from the save, caches the next upgrade
 * cost in _upgradeCost and, when the player has enough gold, appends yellow next-level gains.
 * Upgrade spends that cached cost, raises the saved level and saves. While the panel is enabled,
 * UpdateUI is also subscribed to PlayerSaveManager's updateUINodeInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCardUI : MonoBehaviour
{
    public Image cardIcon;
    public Image cardCostIcon;
    public Text cardCostText;
    public Text cardLevelText;
    public Text cardNameText;
    public Text cardDescriptText;
    public Text upgradeButtonText;
    public Text upgradeButtonCostText;
    public Button upgradeButton;
    public GameObject cardCollectedObj;
    public Text cardCollectedText;
    public GameObject healthObj;
    public Text healthText;
    public GameObject damageObj;
    public Text damageText;
    public GameObject attackRangeObj;
    public Text attackRangeText;
    public GameObject attackSpeedObj;
    public Text attackSpeedText;
    public GameObject speedObj;
    public Text speedText;
    public GameObject numObj;
    public Text numText;
    public GameObject radiusObj;
    public Text radiusText;
    public GameObject durationObj;
    public Text durationText;
    public GameObject coolDownObj;
    public Text coolDownText;

    public PopNoticeTextTool upgradeSuccessNotice;

    private string _cardId = string.Empty;
    private int _cardLevel;
    /// <summary>
    /// 0 selects the hero branch and 1 the skill branch everywhere in this class; SetupData only
    /// ever assigns these two values.
    /// </summary>
    private int cardType;
    /// <summary>
    /// Cost of the next level, or 0 when the card is at max level; the stat previews treat 0 as "no
    /// next level".
    /// </summary>
    private int _upgradeCost;

    /// <summary>
    /// The card id must be a key of the matching save and config dictionaries, and its saved level
    /// must be at least 1, because UpdateUI indexes per-level arrays with level - 1.
    /// </summary>
    public void SetupData(string cardId, Sprite icon)
    {
        // Any id containing "H0" is treated as a hero; every other id is treated as a skill card.
        if (cardId.Contains("H0"))
        {
            cardType = 0;
        }
        else
        {
            cardType = 1;
        }

        _cardId = cardId;
        cardIcon.sprite = icon;
        // UpdateUI runs before SetActive, so an inactive panel is drawn here once, before OnEnable
        // subscribes it to later refreshes.
        upgradeSuccessNotice.CloseSelf();
        UpdateUI();
        gameObject.SetActive(true);
    }

    public void UpdateUI()
    {
        // Every stat row starts hidden, so switching between a hero and a skill card leaves no
        // rows from the previous card visible.
        HiddenAllAttributeObj();

        switch (cardType)
        {
            case 0: // hero
                _cardLevel = PlayerSaveManager.instance.PlayerSave.unlockedArmy[_cardId];

                // A card has a next level while upgradeNeed has an entry at index level - 1. With
                // four upgradeNeed entries, level 4 costs upgradeNeed[3] and level 5 shows Max.
                if (LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].upgradeNeed.Count >= _cardLevel)
                {
                    _upgradeCost = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].upgradeNeed[_cardLevel - 1];
                    upgradeButton.interactable = true;
                    upgradeButtonText.text = "Upgrade";
                    upgradeButtonCostText.gameObject.SetActive(true);
                    upgradeButtonCostText.text = _upgradeCost.ToString();
                }
                else
                {
                    _upgradeCost = 0;
                    upgradeButton.interactable = false;
                    upgradeButtonText.text = "Max";
                    upgradeButtonCostText.gameObject.SetActive(false);
                }

                cardCostIcon.gameObject.SetActive(true);
                cardCostIcon.sprite = TextureUISpriteTool.instance.GetCostResourcesSprite("smallGold");
                cardCostText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].needPoint.ToString();

                cardLevelText.text = "Lv " + _cardLevel;
                cardNameText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].name;
                cardDescriptText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].description;

                healthObj.SetActive(true);
                // The health and damage arrays are per level, so level 1 reads index 0. The range,
                // speed and count values below do not depend on level.
                healthText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].health[_cardLevel - 1].ToString();
                damageObj.SetActive(true);
                damageText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].damage[_cardLevel - 1].ToString();
                attackRangeObj.SetActive(true);
                attackRangeText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].attackRange.ToString();
                attackSpeedObj.SetActive(true);
                attackSpeedText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].attackSpeed.ToString();
                speedObj.SetActive(true);
                speedText.text = LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].speed.ToString();
                numObj.SetActive(true);
                numText.text = "x" + LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].num;
                // The preview appears only when a next level exists and the player can afford it.
                // It reads index _cardLevel, which is the next level's entry. For example, with
                // health [100, 120, 150] at level 1, the text is "100 + 20".
                if (_upgradeCost != 0 && _upgradeCost <= PlayerSaveManager.instance.PlayerSave.gold)
                {
                    healthText.text += "<color=yellow> + " + (LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].health[_cardLevel] -
                                       LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].health[_cardLevel - 1])  + "</color>";
                    damageText.text += "<color=yellow> + " + (LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].damage[_cardLevel] -
                                       LoadConfigTool.instance.dataHolder.unitConfig.unit[_cardId].damage[_cardLevel - 1]) +  "</color>";
                }

                break;
            case 1: // skill card
                _cardLevel = PlayerSaveManager.instance.PlayerSave.unlockedSkill[_cardId];

                if (LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].upgradeNeed.Count >= _cardLevel)
                {
                    _upgradeCost = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].upgradeNeed[_cardLevel - 1];
                    upgradeButton.interactable = true;
                    upgradeButtonText.text = "Upgrade";
                    upgradeButtonCostText.gameObject.SetActive(true);
                    upgradeButtonCostText.text = _upgradeCost.ToString();
                }
                else
                {
                    _upgradeCost = 0;
                    upgradeButton.interactable = false;
                    upgradeButtonText.text = "Max";
                    upgradeButtonCostText.gameObject.SetActive(false);
                }
                
                // Skill cards show no cost icon, and cardCostText is not updated here.
                cardCostIcon.gameObject.SetActive(false);

                cardLevelText.text = "Lv " + _cardLevel;
                cardNameText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].name;
                cardDescriptText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].description;

                cardCollectedObj.SetActive(true);
                // The stored count is shown as "x " plus the number, for example "x 3".
                float cardCollectedNum = PlayerSaveManager.instance.PlayerSave.skillCardCollect[_cardId];
                cardCollectedText.text = "x " + cardCollectedNum;

                // S0004 shows its per-level damage array as a duration in seconds. S0005 shows the
                // same array in the health row. Every other skill shows it as damage.
                if (_cardId.Equals("S0004")) // special card
                {
                    durationObj.SetActive(true);
                    durationText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1] + " sec";

                }else if (_cardId.Equals("S0005"))  // special card
                {
                    healthObj.SetActive(true);
                    healthText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1].ToString();
                }
                else  // normal
                {
                    damageObj.SetActive(true);
                    damageText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1].ToString();
                }

                radiusObj.SetActive(true);
                radiusText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].rangeX 
                                  + " x " + LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].rangeY;

                float skillDuration = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].duration;
                // A duration of 0 keeps the row hidden unless the S0004 branch has already shown
                // it. For S0004, a non-zero duration replaces the text set above.
                if (skillDuration != 0)
                {
                    durationObj.SetActive(true);
                    durationText.text = skillDuration + " sec";
                } 
                
                coolDownObj.SetActive(true);
                coolDownText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].coolDownTime + " sec";

                if (_upgradeCost != 0 && _upgradeCost <= PlayerSaveManager.instance.PlayerSave.gold)
                {
                    if (_cardId.Equals("S0004")) // special card
                    {
                        // This line assigns rather than appends, so the yellow gain lands before "
                        // sec" and the S0004 value from the damage array replaces any generic
                        // duration text.
                        durationText.text = LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1] +
                                            "<color=yellow> + " +(LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel] -
                                            LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1]) +"</color> sec";
                    }
                    else if (_cardId.Equals("S0005"))  // special card
                    {
                        healthText.text += "<color=yellow> + " + (LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel] -
                                            LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1]) +"</color>";
                    }
                    else 
                    {
                        damageText.text += "<color=yellow> + " + (LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel] -
                                           LoadConfigTool.instance.dataHolder.supportSkillData.supportSkill[_cardId].damage[_cardLevel - 1]) +"</color>";
                    }
                }


                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The name, level, description and cost texts are left untouched because every branch of
    /// UpdateUI overwrites them.
    /// </summary>
    private void HiddenAllAttributeObj()
    {
        cardCollectedObj.SetActive(false);
        healthObj.SetActive(false);
        damageObj.SetActive(false);
        attackRangeObj.SetActive(false);
        attackSpeedObj.SetActive(false);
        speedObj.SetActive(false);
        numObj.SetActive(false);
        radiusObj.SetActive(false);
        durationObj.SetActive(false);
        coolDownObj.SetActive(false);
    }

    public void Upgrade()
    {
        // Only gold is checked. The cost is whatever the last UpdateUI cached, so a max-level card
        // reaches this point with a cost of 0, and its button is also set non-interactable.
        if(_upgradeCost > PlayerSaveManager.instance.PlayerSave.gold)
        {
            PopNoticeUIManager.instance.AddNoticeText("You need " +_upgradeCost +" gold to upgrade");
            return;
        }
        
        // The level goes into the same dictionary that UpdateUI reads for this card type.
        if (cardType == 1)
        {
            PlayerSaveManager.instance.PlayerSave.unlockedSkill[_cardId] += 1;
        }
        else
        {
            PlayerSaveManager.instance.PlayerSave.unlockedArmy[_cardId] += 1;
        }

        // Gold is deducted after the level change and before the save, so one SavePlayerData call
        // stores both changes together.
        PlayerSaveManager.instance.PlayerSave.gold -= _upgradeCost;

        PlayerSaveManager.instance.SavePlayerData();
        // Until UpdateUI runs again, _upgradeCost and the displayed level still reflect the level
        // before this upgrade.
        PlayerSaveManager.instance.UpdateUIInfo();

        upgradeSuccessNotice.SetDisplayData("LEVEL UP");
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one UpdateUI
        // handler registered while the panel is active and none while it is hidden.
        PlayerSaveManager.instance.updateUINodeInfo += UpdateUI;
    }

    public void OnDisable()
    {
        PlayerSaveManager.instance.updateUINodeInfo -= UpdateUI;
    }
}
