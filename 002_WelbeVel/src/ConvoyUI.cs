/*
 * Shows the average health of registered allies as an image's fill amount. The slider stays hidden
 * until the first ally with a Health component registers. It is recomputed each time any
 * registered ally is hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConvoyUI : MonoBehaviour
{
    public GameObject ConvoySliderObj;
    public UnityEngine.UI.Image ConvoySlider;
    protected List<Health> _alliesHealth = new List<Health>();

    protected void OnEnable()
    {
        EventManager.OnRegisterAlly += RegisterAlly;
        if(ConvoySliderObj != null)
        {
            ConvoySliderObj.SetActive(false);
        }
    }

    protected void OnDisable()
    {
        EventManager.OnRegisterAlly -= RegisterAlly;
    }

    protected void RegisterAlly(Transform trans)
    {
        // Transforms without a Health component are ignored and never reveal the slider.
        Health health = trans.GetComponent<Health>();
        if (health != null)
        {
            _alliesHealth.Add(health);
            health.OnHit += OnAllyHit;
            if (ConvoySliderObj != null)
            {
                ConvoySliderObj.SetActive(true);
            }
        }
    }

    protected void OnAllyHit()
    {
        // Averages CurrentHealth / StartHealth over the entries that still exist: allies at 50/100
        // and 100/100 give (0.5 + 1) / 2 = 0.75. Destroyed entries stay in the list but are
        // skipped and not counted.
        float healthPercentage = 0;
        int count = 0;
        for (int i = 0; i < _alliesHealth.Count; i++)
        {
            Health health = _alliesHealth[i];
            if (health != null)
            {
                count++;
                healthPercentage += health.CurrentHealth / health.StartHealth;
            }
        }
        ConvoySlider.fillAmount = healthPercentage / count;
    }
}
