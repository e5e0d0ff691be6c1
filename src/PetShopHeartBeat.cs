/*
 * Heartbeat highlight for a building that shows a pet preview model. SetChildList keeps the pet's
 * materials apart from the building's materials, which go into the base class's _materialList,
 * excluding "ground" objects. While the heartbeat is on, each Update gives the pet materials the
 * base pulse colour raised by a fixed delta at half alpha. Clear resets building materials to the
 * centre colour and pet materials to white at half alpha.
 */
using System.Collections.Generic;

using UnityEngine;

public class PetShopHeartBeat : BuildingHeartBeat
{
    #region Main Is Pet Preview Member 

    protected List<Material> _petMaterials;
    protected float _petHeartBeatDelta;

    #endregion 

    protected override void SetChildList(Transform parent)
    {
        _petMaterials = new List<Material>();

        PetPreviewModel previewModel = parent.GetComponentInChildren<PetPreviewModel>();
        if (previewModel != null)
        {
            // Collects the pet's renderer materials first so the building pass below can exclude
            // them.
            var renderers = previewModel.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                for (int i=0; i< renderers.Length; i++)
                {
                    var renderer = renderers[i];

                    if (renderer != null && renderer.material != null)
                    {
                        // Inserting at Count appends to the end of the list.
                        _petMaterials.Insert(_petMaterials.Count, renderer.material);
                    }
                }
            }
        }

        if (_petMaterials != null)
        {
            var renderers = parent.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    var renderer = renderers[i];

                    // Unity's renderer.material returns the same instanced material on repeated
                    // access for a renderer, so the Contains check can recognise pet materials
                    // already collected.
                    if (renderer != null && renderer.material != null && renderer.gameObject != null &&
                        !renderer.gameObject.name.Contains("ground") &&
                        _petMaterials.Contains(renderer.material) == false)
                    {
                        _materialList.Add(renderer.material);
                    }
                }
            }
        }

        // The delta lifts the pet colour so that it reaches 1.0 at the pulse maximum; for example,
        // a maximum of 0.8 gives a delta of 0.2.
        _petHeartBeatDelta = 1.0f - _heartBeatColorMax;
    }

    protected override void Update()
    {
        base.Update();

        if (_heartBeat == true && _petMaterials != null)
        {
            for (int i = 0; i < _petMaterials.Count; i++)
            {
                // Alpha is held at 0.5 so that the pet preview stays semi-transparent while
                // pulsing.
                _petMaterials[i].SetColor("_Color", new Color(_heartBeatColor + _petHeartBeatDelta, _heartBeatColor + _petHeartBeatDelta, _heartBeatColor + _petHeartBeatDelta, 0.5f));
            }
        }
    }

    protected override void Clear()
    {
        base.Clear();

        if (_materialList != null)
        {
            for (int i = 0; i < _materialList.Count; i++)
            {
                // Building materials return to the centre value of the pulse with full alpha.
                _materialList[i].SetColor("_Color", new Color(_heartBeatColorCenter, _heartBeatColorCenter, _heartBeatColorCenter, 1f));
            }
        }

        if (_petMaterials != null)
        {
            for (int i = 0; i < _petMaterials.Count; i++)
            {
                _petMaterials[i].SetColor("_Color", new Color(1f, 1f, 1f, 0.5f));
            }
        }
    }
}
