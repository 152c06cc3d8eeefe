/*
 * Shows an HP bar for the DamageReceiver found among the parents, keeping it visible for
 * durationVisableBar seconds after each HP change. Otherwise the bar's parent object stays hidden,
 * and the component destroys its own object on death.
 */
using UnityEngine;
using UnityEngine.UI;

    public class UI_HP_Bar : MonoBehaviour
    {
        DamageReceiver damageReceiver;

        public Image hp_bar;

        bool isDeath;

        public float durationVisableBar = 3.0f;


        void Start()
        {
            damageReceiver = GetComponentInParent<DamageReceiver>();
            damageReceiver.OnHpChanged += OnGetDamage;
            damageReceiver.OnDeath += OnDeath;

            HideHpBar();
        }

        void OnDeath()
        {
            isDeath = true;

            if (IsInvoking("HideHpBar"))
            {
                CancelInvoke("HideHpBar");
            }
            // Destroy takes effect at the end of the frame, so the unsubscribing below still runs.
            Destroy(gameObject);

            damageReceiver.OnHpChanged -= OnGetDamage;
            damageReceiver.OnDeath -= OnDeath;
        }

        void OnGetDamage()
        {
            if (isDeath)
            {
                return;
            }

            hp_bar.transform.parent.gameObject.SetActive(true);
            UpdateHpBar();

            if (IsInvoking("HideHpBar"))
            {
                CancelInvoke("HideHpBar");
            }
            // Restarting the timer on each change means the bar hides a fixed time after the
            // latest one. The method name is passed as a string, so renaming HideHpBar breaks
            // these calls.
            Invoke("HideHpBar", durationVisableBar);
        }

        void UpdateHpBar()
        {
            hp_bar.fillAmount = damageReceiver.progress;

            if (hp_bar.fillAmount == 0)
            {
                HideHpBar();
            }
        }

        void HideHpBar()
        {
            hp_bar.transform.parent.gameObject.SetActive(false);
        }
    }
