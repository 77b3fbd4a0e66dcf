/*
 * Runs a sorting puzzle. An item shows a random clothing sprite tinted with one of four colours,
 * and the player presses the direction whose slot has the same colour. Slot colours are shuffled
 * once in Awake and kept across openings. A match counts down or solves on the last item, and a
 * mismatch fails at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletia.Sound;

public class Puzzle_Sort : Puzzle
{
    private Sprite[] _clothingSprites;

    [SerializeField]
    private SpriteRenderer _itemSprite = default;
    [SerializeField]
    private SpriteRenderer[] _itemColors = default;

    private int[] _itemColorId = new int[4];
    private Color[] _sortColors = new Color[] { new Color32(255, 0, 0, 100), new Color32(255, 255, 0, 100), new Color32(0, 255, 0, 100), new Color32(0, 0, 255, 100)};

    [SerializeField]
    private int _itemAmount = default;
    [SerializeField]
    private TextMesh _amountText = default;
	
	[Header("Sounds")]
	[SerializeField]
	private SoundEffect _itemSortedSound = default;

    /// <summary>
    /// The remaining count is kept only in the text mesh and parsed on each read.
    /// </summary>
    private int CurrentAmount { get { return int.Parse(_amountText.text); } set { _amountText.text = value.ToString(); } }

    private const int LEFT_INDEX = 0;
    private const int UP_INDEX = 1;
    private const int RIGHT_INDEX = 2;
    private const int DOWN_INDEX = 3;

    protected override void OpenPrompt()
    {
        _itemSprite.sprite = GetRandomClothingSprite();
        _itemSprite.color = GetRandomColor();
        CurrentAmount = _itemAmount;
    }

    protected override void ClosePrompt()
    {

    }

    protected override void Awake()
    {
        base.Awake();

        _clothingSprites = Resources.LoadAll<Sprite>("ClothingIcons/");
        ShuffleColors();
    }

    protected override void Update()
    {
        base.Update();

        if (!IsOpen) return;

        int index = -1;

        // Only one direction counts per frame, checked in the order Up, Down, Left, Right.
        if (_player.Controls.GetKeyDown(PlayerControls.Up))
        {
            index = UP_INDEX;
        }
        else if (_player.Controls.GetKeyDown(PlayerControls.Down))
        {
            index = DOWN_INDEX;
        }
        else if (_player.Controls.GetKeyDown(PlayerControls.Left))
        {
            index = LEFT_INDEX;
        }
        else if (_player.Controls.GetKeyDown(PlayerControls.Right))
        {
            index = RIGHT_INDEX;
        }

        if (index == -1) return;

		if (_itemColors[index].color == _itemSprite.color)
        {
            // With _itemAmount 3, matches at counts 3 and 2 decrement and the match at 1 solves,
            // so 3 correct sorts in total.
            if (CurrentAmount > 1)
            {
				// Pitch rises as items run out, e.g. with 10 items, count 10 gives 0.5 and count 2
				// gives 0.5 + 0.8 = 1.3.
				var effectT = Mathf.InverseLerp(_itemAmount, 0, CurrentAmount);
				var overwrite = new SoundEffect.CustomOverwrite();
				overwrite.Pitch = 0.5f + effectT;
                _itemSortedSound.Play(transform, overwrite);
				
                _itemSprite.sprite = GetRandomClothingSprite();
                _itemSprite.color = GetRandomColor();

                CurrentAmount--;
            }
            else
            {
                Solve();
            }
        }
        else
        {
            Fail();
        }
    }

    private Sprite GetRandomClothingSprite()
    {
        return _clothingSprites[Random.Range(0, _clothingSprites.Length)];
    }

    private Color GetRandomColor()
    {
        return _sortColors[Random.Range(0, _sortColors.Length)];
    }

    /// <summary>
    /// Draws sort-colour indices without replacement, so no two slots share a colour. The item
    /// colour comes from the same array, so comparing it with a slot colour is exact.
    /// </summary>
    private void ShuffleColors()
    {
        List<int> availableColors = new List<int>();
        for (int i=0; i<_itemColors.Length; i++)
        {
            availableColors.Add(i);
        }

        for (int i=0; i<_itemColors.Length; i++)
        {
            int index = Random.Range(0, availableColors.Count);
            _itemColorId[i] = availableColors[index];

            _itemColors[i].color = _sortColors[_itemColorId[i]];
            availableColors.RemoveAt(index);
        }
    }
}
