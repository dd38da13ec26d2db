/*
 * Loads the models needed to show one character in a friendly match. Load requests the character
 * and each costume piece, fills empty slots from the character's default equipment, and records
 * each requested index in a check list. The download callbacks build loading requests into two
 * static dictionaries shared by every instance and mark their index in that list. OnUpdate is
 * polled afterwards and returns true once, when every loading request is ready and no check-list
 * entry is still false. DestroyObjects or ReleaseObjects then tear down everything loaded so far.
 */
using System.Collections.Generic;
using Shared;
using System;

public class FriendlyMatch_ResourceLoader
{
    /// <summary>
    /// Static and keyed by resource index, so a character or costume already downloaded through any
    /// loader is found here and not added again.
    /// </summary>
    public static Dictionary<int, CharacterLoadingRequest> m_dic_character = new Dictionary<int, CharacterLoadingRequest>();
    public static Dictionary<int, CostumeLoadingRequest> m_dic_costume = new Dictionary<int, CostumeLoadingRequest>();
    /// <summary>
    /// One item index per equipment slot, indexed by (int)eEquipType; a value of 0 or less means
    /// the slot is empty.
    /// </summary>
    int[] costume_index_list = new int[15];
    int character_index;

    /// <summary>
    /// Stays Nothing until a download callback fires, and OnUpdate reports nothing while it is
    /// Nothing.
    /// </summary>
    eLoadState loadState = eLoadState.Nothing;
    enum eLoadState
    {
        Nothing,
        Start,
        End
    }

    /// <summary>
    /// Per-instance list of indices this loader waits for: false while the callback is outstanding,
    /// true once it has arrived or when the index was requested before.
    /// </summary>
    Dictionary<int, bool> m_dic_check_list = new Dictionary<int, bool>();

    bool isLoadCheck = false;
    bool isLoadProcessEnd = false;

    /// <summary>
    /// Nothing here sets loadState, so completion can only be reported after at least one download
    /// callback has run.
    /// </summary>
    public void Load(CharacterInstance ci)
    {
        isLoadCheck = false;
        isLoadProcessEnd = false;

        character_index = ci.character.index;

        ResourceManager.RequestResource_Character(character_index, CharacterDownloaded);

        // A repeat request for an index already in the list counts as satisfied at once.
        if (!m_dic_check_list.ContainsKey(character_index))
            m_dic_check_list.Add(character_index, false);
        else
            m_dic_check_list[character_index] = true;

        costume_index_list[(int)eEquipType.CLOTH_UP] = ci.cloth_up.index;
        costume_index_list[(int)eEquipType.CLOTH_DOWN] = ci.cloth_down.index;
        costume_index_list[(int)eEquipType.HAND] = ci.hand.index;
        costume_index_list[(int)eEquipType.FOOT] = ci.foot.index;
        costume_index_list[(int)eEquipType.FACE] = ci.face.index;
        costume_index_list[(int)eEquipType.HEAD] = ci.head.index;
        costume_index_list[(int)eEquipType.SKIN] = ci.skin.index;
        costume_index_list[(int)eEquipType.BODY] = ci.body.index;

        // Without a default table no costume is requested at all, though the character request
        // above has already been sent.
        var dic_costumeTable = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipTable(character_index);

        if (dic_costumeTable == null)
        {
            return;
        }

        for (int i = 0; i < 15; ++i)
        {
            // An empty slot of one of the six listed types takes its default item; empty skin,
            // body and other slots stay empty.
            if (0 >= costume_index_list[i])
            {
                eEquipType eType = (eEquipType)i;
                switch (eType)
                {
                    case eEquipType.CLOTH_UP:
                    case eEquipType.CLOTH_DOWN:
                    case eEquipType.HAND:
                    case eEquipType.FOOT:
                    case eEquipType.HEAD:
                    case eEquipType.FACE:
                        // When CLOTH_BODY holds an item, the top and bottom slots get no default.
                        if((eType == eEquipType.CLOTH_UP || eType == eEquipType.CLOTH_DOWN) && 0 < costume_index_list[(int)eEquipType.CLOTH_BODY])
                            break;
                        costume_index_list[i] = dic_costumeTable[eType].itemIndex;
                        break;
                }
            }

            IndexSystem.eIndexType indexType = IndexSystem.GetType(costume_index_list[i]);
            if (indexType == IndexSystem.eIndexType.CLUBSET)
            {
                eEquipType costumeType = IndexSystem.GetBeautyType(costume_index_list[i]);

                // Skin and body beauty items are neither downloaded nor added to the check list.
                if (eEquipType.SKIN != costumeType && eEquipType.BODY != costumeType)
                {
                    ResourceManager.RequestResource_Beauty(costume_index_list[i], CostumeDownloaded);

                    if (!m_dic_check_list.ContainsKey(costume_index_list[i]))
                        m_dic_check_list.Add(costume_index_list[i], false);
                    else
                        m_dic_check_list[costume_index_list[i]] = true;
                }
            }
            else if (indexType == IndexSystem.eIndexType.EQUIP)
            {
                eEquipType costumeType = IndexSystem.GetCostumeType(costume_index_list[i]);

                if (costumeType == eEquipType.CLOTH_DOWN)
                {
                    // A CLOTH_BODY item zeroes this slot instead of downloading it, and the zero
                    // keeps it out of the check list below.
                    if (0 >= costume_index_list[(int)eEquipType.CLOTH_BODY])
                        ResourceManager.RequestResource_Clothes(costume_index_list[i], CostumeDownloaded);
                    else
                        costume_index_list[i] = 0;
                }
                else if (costumeType == eEquipType.CLOTH_UP)
                {
                    if (0 >= costume_index_list[(int)eEquipType.CLOTH_BODY])
                        ResourceManager.RequestResource_Clothes(costume_index_list[i], CostumeDownloaded);
                    else
                        costume_index_list[i] = 0;
                }
                else ResourceManager.RequestResource_Clothes(costume_index_list[i], CostumeDownloaded);

                if (costume_index_list[i] != 0)
                {
                    if (!m_dic_check_list.ContainsKey(costume_index_list[i]))
                        m_dic_check_list.Add(costume_index_list[i], false);
                    else
                        m_dic_check_list[costume_index_list[i]] = true;
                }
            }
        }
    }

    /// <summary>
    /// Starts each call from End and drops back to Start if any request is not ready or any
    /// check-list entry is false. Example: both dictionaries ready but the check list holds
    /// {character: true, top: false}, so the state becomes Start and the call returns false.
    /// </summary>
    public bool OnUpdate()
    {
        if (loadState == eLoadState.Nothing)
            return false;

        loadState = eLoadState.End;

        foreach (var info in m_dic_character)
        {
            info.Value.Update();

            if (!info.Value.IsReadyToWork())
                loadState = eLoadState.Start;
            else
                info.Value.character.gameObject.SetActive(false);
        }

        foreach (var info in m_dic_costume)
        {
            info.Value.update();

            if (!info.Value.IsReadyToWork())
                loadState = eLoadState.Start;
            else
                info.Value.costumeGameObject.SetActive(false);
        }

        foreach (var dicInfo_check in m_dic_check_list)
        {
            bool isLoad = dicInfo_check.Value;

            if (!isLoad)
            {
                loadState = eLoadState.Start;
                break;
            }
        }

        // Completion is reported once: the state returns to Nothing, so later calls return false
        // until another callback fires.
        if (loadState == eLoadState.End)
        {
            loadState = eLoadState.Nothing;
            return true;
        }
        return false;
    }

    public void DestroyObjects()
    {
        foreach (var versus_character in m_dic_character)
        {
            versus_character.Value.Destroy();
        }

        foreach (var versus_costume in m_dic_costume)
        {
            versus_costume.Value.Destroy();
        }

        m_dic_character.Clear();
        m_dic_costume.Clear();
        m_dic_check_list.Clear();
    }

    /// <summary>
    /// Unlike DestroyObjects, this also unloads each asset bundle together with the objects loaded
    /// from it, then forces a garbage collection and unloads unused assets.
    /// </summary>
    public void ReleaseObjects()
    {
        foreach (var versus_character in m_dic_character)
        {
            if(null != versus_character.Value.abcr && null != versus_character.Value.abcr.assetBundle)
                versus_character.Value.abcr.assetBundle.Unload(true);
            versus_character.Value.Destroy();
        }

        foreach (var versus_costume in m_dic_costume)
        {
            if (null != versus_costume.Value.abcr && null != versus_costume.Value.abcr.assetBundle)
                versus_costume.Value.abcr.assetBundle.Unload(true);
            versus_costume.Value.Destroy();
        }

        m_dic_character.Clear();
        m_dic_costume.Clear();
        m_dic_check_list.Clear();

        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// A first download builds a compressed character loading request. An index already in the
    /// static dictionary only marks the check list, where the indexer adds the key if it is
    /// missing, and sets End, leaving OnUpdate to confirm readiness.
    /// </summary>
    void CharacterDownloaded(ResourceResponse response)
    {
        if (!m_dic_character.ContainsKey(response.index))
        {
            m_dic_character.Add(response.index, new CharacterLoadingRequest(CharacterLoader.LoadCharacterRequest_Compressed(response.data), false));
            loadState = eLoadState.Start;
            if(m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
        }
        else
        {
            m_dic_check_list[response.index] = true;
            loadState = eLoadState.End;
        }
    }

    /// <summary>
    /// Mirrors CharacterDownloaded for costume pieces, storing the costume loading request under
    /// the response index.
    /// </summary>
    void CostumeDownloaded(ResourceResponse response)
    {
        if (!m_dic_costume.ContainsKey(response.index))
        {
            m_dic_costume.Add(response.index, CostumeLoader.LoadCostumeRequest_Compressed(response.data, false));
            loadState = eLoadState.Start;
            if(m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
        }
        else
        {
            m_dic_check_list[response.index] = true;
            loadState = eLoadState.End;
        }
    }
}
