/*
 * Drives an in-battle spell button whose charges are stored in UserSaves. TryUseSpell succeeds
 * only when no reload is running and at least one charge remains. On success it spawns the impact
 * prefab at the position plus offsetSpawnPosition, pushes the config's current power mod into its
 * TriggerInvoker, ImpactBase and ObjectSpawner components, starts a reload if timeReload is
 * positive, and takes one charge. Update shows the reload as an emptying indicator. The object is
 * visible only while UserSaves reports this spell as selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISpellBase : MonoBehaviour
{
    public ConfigWeaponsList configBalance;
    public ID_Spell idSpell;

    [SerializeField]
    Text countSpellsText;
    [SerializeField]
    GameObject prefabImpact;
    [SerializeField]
    protected Image reloadIndicator;
    [SerializeField]
    float timeReload;

    bool isReloaded;

    [SerializeField]
    private Vector2 offsetSpawnPosition = Vector2.zero;

    float timeUseSpell = -1;

    /// <summary>
    /// Subscriptions are made in Awake and removed in OnDestroy rather than on enable, so they keep
    /// working while SetActiveContent has hidden the object and can show it again.
    /// </summary>
    protected virtual void Awake()
    {
        userSaves.OnChangeSelectedSpells += OnChangeSelectedSpells;
        userSaves.OnChangeCountSpells += OnChangeCountSpell;
    }

    protected virtual void OnDestroy()
    {
        userSaves.OnChangeSelectedSpells -= OnChangeSelectedSpells;
        userSaves.OnChangeCountSpells -= OnChangeCountSpell;
    }

    void OnEnable()
    {
        // With no reload time, Update never draws the indicator, so it is cleared here instead.
        if (timeReload == 0)
        {
            reloadIndicator.fillAmount = 0;
        }
    }

    protected virtual void Start()
    {
        reloadIndicator.fillAmount = 0;
        UpdateUI();
        UpdateActiveState();
    }

    void Update()
    {
        if (isReloaded && timeReload > 0)
        {
            // With timeReload 4 and one second gone, progress is 0.25 and the fill is 0.75; once
            // progress reaches 1, the flag is cleared here as well.
            reloadIndicator.fillAmount = 1 - progressReload;
            isReloaded = progressReload < 1;
        }
    }

    public void TryUseSpell(Vector2 position, Quaternion rotation, Vector2 destination)
    {
        GameObject impact = TryUseSpell(position, rotation);

        if (impact != null)
        {
            Projectile projectile = impact.GetComponent<Projectile>();
            projectile.LaunchToTarget(destination);
            projectile.modPower = config.currentPowerMod;
        }
    }

    public GameObject TryUseSpell(Vector2 position, Quaternion rotation)
    {
        if (isReadyToUse)
        {
            var pos = (Vector3)(position + offsetSpawnPosition);
            GameObject impact = Instantiate(prefabImpact, pos, rotation);
            TriggerInvoker invoker = impact.GetComponent<TriggerInvoker>();

            if (invoker != null)
            {
                invoker.powerMod = config.currentPowerMod;
            }

            // GetComponentsInChildren includes the root object, so a component on the prefab root
            // also receives the power mod.
            ImpactBase[] impactBases = impact.GetComponentsInChildren<ImpactBase>();
            for (int i = 0; i < impactBases.Length; i++)
            {
                impactBases[i].powerMod = config.currentPowerMod;
            }

            ObjectSpawner[] spawners = impact.GetComponentsInChildren<ObjectSpawner>();
            for (int i = 0; i < spawners.Length; i++)
            {
                spawners[i].powerMod = config.currentPowerMod;
            }

            if (timeReload > 0)
            {
                StartCoroutine(Reload());
            }
            OnUseSpell();

            return impact;
        }

        Debug.Log("spell now is reloaded");
        return null;
    }

    public void TryUseSpell()
    {
        TryUseSpell(Vector3.zero, Quaternion.identity);
    }

    protected virtual void OnUseSpell()
    {
        // Writes the new count through to UserSaves via the countSpells property.
        countSpells--;
        UpdateUI();
    }

    IEnumerator Reload()
    {
        // timeUseSpell is set before the flag, so progressReload never uses the initial -1 while a
        // reload is being shown.
        timeUseSpell = Time.time;
        isReloaded = true;
        yield return new WaitForSeconds(timeReload);
        isReloaded = false;
    }

    public void UpdateUI()
    {
        countSpellsText.text = countSpells.ToString();
    }

    private void UpdateActiveState()
    {
        SetActiveContent(userSaves.IsSpellSelected(idSpell));
    }

    public void SetActiveContent(bool active)
    {
        // Deactivating stops Update and any running Reload coroutine; Update ends the reload once
        // its time has passed.
        gameObject.SetActive(active);
    }

    public SpellConfig config { get { return configBalance.DictSpells[idSpell]; } }

    private static UserSaves userSaves { get { return UserSaves.instance; } }
    private int countSpells { get { return userSaves.GetCountSpells(idSpell); } set { userSaves.SetCountSpells(idSpell, value); } }
    float progressReload { get { return (Time.time - timeUseSpell) / timeReload; } }
    protected virtual bool isReadyToUse { get { return !isReloaded && ExistSpells; } }
    bool ExistSpells { get { return countSpells > 0; } }

    private void OnChangeSelectedSpells(ID_Spell[] selectedSpells)
    {
        UpdateActiveState();
    }

    private void OnChangeCountSpell(ID_Spell id, int countAmmo)
    {
        if (id == idSpell)
        {
            UpdateUI();
        }
    }
}
