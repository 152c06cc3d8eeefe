/*
 * Tracks hit points between zero and maxHP, raising OnHpChanged on every change and OnDeath when
 * damage first brings hp to zero; Resurrect and SetMaxHP refill hp.
 */
using System;
using UnityEngine;

public class DamageReceiver : MonoBehaviour
{
    [SerializeField]
    float maxHP;

    public event Action OnHpChanged;
    public event Action OnDeath;

    public float hp { get; private set; }
    public float progress { get { return hp / maxHP; } }
    public bool IsDead { get { return hp <= 0; } }

    void Awake()
    {
        hp = maxHP;
    }

    public void TakeDamage(float damage)
    {
        // Damage to a dead receiver is ignored, so OnDeath is raised only once until hp is
        // refilled.
        if (IsDead)
        {
            return;
        }

        // Clamped at zero: hp 5 with damage 8 gives 0, not -3.
        hp = Mathf.Max(0, hp - damage);
        if (OnHpChanged != null) OnHpChanged();

        if (IsDead && OnDeath != null)
        {
            OnDeath();
        }
    }

    public void Resurrect()
    {
        hp = maxHP;
        if (OnHpChanged != null) OnHpChanged();
    }

    public void SetMaxHP(float value)
    {
        maxHP = value;
        hp = maxHP;
        if (OnHpChanged != null) OnHpChanged();
    }
}
