/*
 * Marks one hovercraft module slot in the pit stop and warehouse scenes, outlining either itself
 * or the module fitted at its position. It also turns clicks, drags and drops on it into static
 * events. Every enabled connector listens to its own click event, so clicking one connector clears
 * the outline on the others. Background clicks, module clicks in the warehouse, stat-module clicks
 * and the hovercraft leaving also clear or select it. The Hovercraft singleton's Modules array,
 * indexed by modulePosition, decides whether outline calls go to the fitted module or to this
 * object's own Highlighter.
 */
using HighlightingSystem;
using UnityEngine;

public class Connector : MyMonoBehaviour
{
	public delegate void OnConnectorClickDelegate(Connector connector);

	public delegate void OnConnectorDragDelegate(Vector2 delta);

	public delegate void OnConnectorDragEndDelegate();

	public delegate void OnConnectorDropDelegate(Connector connector, ScrollSprite scrollSprite);

	private const float defaultOutlineThickness = 0.05f;

	/// <summary>
	/// Index into the Hovercraft singleton's Modules array. The same slot is looked up for
	/// outlining, for pit stop drop checks and for matching stat-module clicks.
	/// </summary>
	public Hovercraft.ModulePositions modulePosition;

	private Color originalOutlineColor;

	private FireSparkSmokeController fireSmokeController;

	private Highlighter highlighter;

	private HighlighterOccluder highlighterOccluder;

	/// <summary>
	/// This private flag is only ever true, so outline calls are forwarded to a fitted module
	/// whenever one exists.
	/// </summary>
	private bool activateAttachedModule = true;

	/// <summary>
	/// Colour of the connector's own constant highlight.
	/// </summary>
	private Color highlighterColor = new Color(0f, 1f, 0.13f);

	public static event OnConnectorClickDelegate OnConnectorClickEvent;

	public static event OnConnectorDragDelegate OnConnectorDragEvent;

	public static event OnConnectorDragEndDelegate OnConnectorDragEndEvent;

	public static event OnConnectorDropDelegate OnConnectorDropEvent;

	public override void StartMe()
	{
		// Starts with no outline, which also clears any outline on a module already fitted at this
		// slot.
		DeActivateOutline();
		fireSmokeController = base.transform.GetComponentInChildren<FireSparkSmokeController>();
		if (fireSmokeController == null)
		{
			UnityEngine.Debug.Log("Fire smoke controller not found !");
		}
	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizefactor)
	{
	}

	/// <summary>
	/// When a module is fitted at this slot, the module is outlined and the method returns, so the
	/// connector itself stays unlit. Only an empty slot lights the connector's own Highlighter.
	/// </summary>
	public void ActivateOutline(float outlineThickness = defaultOutlineThickness, Color outlineColor = default(Color))
	{
		if (activateAttachedModule)
		{
			Module module = Singleton<Hovercraft>.Instance.Modules[(int)modulePosition];
			if (module != null)
			{
				module.ActivateOutline(defaultOutlineThickness);
				return;
			}
		}
		// The Highlighter and occluder are created lazily, so they must be fetched or added before
		// use.
		SetHighlighter();
		highlighter.OccluderOn();
		highlighter.SeeThroughOff();
		highlighter.ConstantOn(highlighterColor);
	}

	public void DeActivateOutline()
	{
		// The connector's own highlight is turned off every time, even when a fitted module is the
		// one cleared below.
		SetHighlighter();
		highlighter.ConstantOff();
		highlighter.OccluderOn();
		highlighter.SeeThroughOff();
		// The singleton checks keep this from touching Modules before the Hovercraft instance or
		// its model exists, or after the instance is gone.
		if (activateAttachedModule && Singleton<Hovercraft>.hasInstance && Singleton<Hovercraft>.Instance.HoverCraftModelObj != null)
		{
			Module module = Singleton<Hovercraft>.Instance.Modules[(int)modulePosition];
			if (module != null)
			{
				module.DeActivateOutline();
			}
		}
	}

	/// <summary>
	/// Finds or adds the Highlighter and HighlighterOccluder on this object once, and later calls
	/// reuse the cached references.
	/// </summary>
	private void SetHighlighter()
	{
		if (highlighter == null)
		{
			highlighter = base.gameObject.GetComponent<Highlighter>();
			if (highlighter == null)
			{
				highlighter = base.gameObject.AddComponent<Highlighter>();
			}
		}
		if (highlighterOccluder == null)
		{
			highlighterOccluder = base.gameObject.GetComponent<HighlighterOccluder>();
			if (highlighterOccluder == null)
			{
				highlighterOccluder = base.gameObject.AddComponent<HighlighterOccluder>();
			}
		}
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so that a disabled connector stops reacting to
	/// clicks or to the hovercraft leaving.
	/// </summary>
	private void OnEnable()
	{
		// Each connector hears every connector's click, including its own, which
		// OnConnectorClickFunction filters out by comparing GameObjects.
		OnConnectorClickEvent += OnConnectorClickFunction;
		StageBackground.OnBackgroundClickEvent += OnBackgroundClick;
		Module.OnModuleClickEvent += OnModuleClick;
		WarehouseHovercraft.OnMovingToExit += OnMovingToExit;
		HovercraftStatModule.OnStatModuleClickedEvent += OnStatModuleClicked;
	}

	private void OnDisable()
	{
		OnConnectorClickEvent -= OnConnectorClickFunction;
		StageBackground.OnBackgroundClickEvent -= OnBackgroundClick;
		Module.OnModuleClickEvent -= OnModuleClick;
		WarehouseHovercraft.OnMovingToExit -= OnMovingToExit;
		HovercraftStatModule.OnStatModuleClickedEvent -= OnStatModuleClicked;
	}

	public void OnClick()
	{
		// The neutral sound plays only outside the warehouse, and only when no scroll sprite is
		// selected.
		if (Singleton<GameController>.Instance.CurrentState != GameController.States.WAREHOUSE && WarehouseHovercraft.currentSelectedScrollSprite == null)
		{
			Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
		}
		ActivateOutline(defaultOutlineThickness);
		// Raising the event after outlining makes every other enabled connector clear its outline.
		Connector.OnConnectorClickEvent(this);
	}

	public void OnConnectorClickFunction(Connector selectedConnector)
	{
		if (base.gameObject != selectedConnector.gameObject)
		{
			DeActivateOutline();
		}
	}

	public void OnDrag(Vector2 delta)
	{
		Connector.OnConnectorDragEvent(delta);
	}

	public void OnDragEnd()
	{
		if (Connector.OnConnectorDragEndEvent != null)
		{
			Connector.OnConnectorDragEndEvent();
		}
	}

	public void OnModuleClick(Module moduleClicked)
	{
		// In the warehouse, a click on a module at another slot clears this connector. A click on
		// this slot's own module leaves it lit.
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE && moduleClicked.position != modulePosition)
		{
			DeActivateOutline();
		}
	}

	/// <summary>
	/// Highlights while a dragged scroll sprite is over the connector. In the warehouse any slot
	/// lights, but in the pit stop only an empty slot does.
	/// </summary>
	private void OnDragOver(GameObject draggedObject)
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			ScrollSprite scrollSprite = draggedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null && scrollSprite.isDragged)
			{
				ActivateOutline(defaultOutlineThickness);
			}
		}
		else if (Singleton<GameController>.Instance.CurrentState == GameController.States.PITSTOP && Singleton<Hovercraft>.Instance.Modules[(int)modulePosition] == null)
		{
			ScrollSprite scrollSprite = draggedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null && scrollSprite.isDragged)
			{
				ActivateOutline(defaultOutlineThickness);
			}
		}
	}

	private void OnDragOut(GameObject draggedObject)
	{
		// Any scroll sprite leaving clears the outline, whether it is being dragged or not.
		ScrollSprite scrollSprite = draggedObject.GetComponent<ScrollSprite>();
		if (scrollSprite != null)
		{
			DeActivateOutline();
		}
	}

	public void OnBackgroundClick()
	{
		DeActivateOutline();
	}

	/// <summary>
	/// Follows the same rules as OnDragOver, so in the pit stop a drop on an occupied slot raises
	/// no event.
	/// </summary>
	private void OnDrop(GameObject droppedObject)
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			ScrollSprite scrollSprite = droppedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null && scrollSprite.isDragged)
			{
				Connector.OnConnectorDropEvent(this, scrollSprite);
			}
		}
		else if (Singleton<GameController>.Instance.CurrentState == GameController.States.PITSTOP && Singleton<Hovercraft>.Instance.Modules[(int)modulePosition] == null)
		{
			ScrollSprite scrollSprite = droppedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null && scrollSprite.isDragged)
			{
				Connector.OnConnectorDropEvent(this, scrollSprite);
			}
		}
	}

	private void OnMovingToExit()
	{
		if (base.gameObject != null)
		{
			DeActivateOutline();
		}
	}

	private void OnStatModuleClicked(Hovercraft.ModulePositions position, ModuleManager.ModuleType moduleType)
	{
		// A stat-module click at this slot acts as a click on the connector, with the same sound,
		// outline and event.
		if (modulePosition == position)
		{
			OnClick();
		}
	}
}
