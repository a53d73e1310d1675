/*
 * Keeps the game's entities in one shared pool, plus a culled and sorted subset that is updated
 * and drawn each frame. Creation goes through getOrMakeEntity, which recycles a dead entity of the
 * requested type before allocating a new one, so entities leave the pool only through
 * ClearEntities. Update first advances the entities chosen on the previous call, then rebuilds the
 * active list from living entities that overlap the camera view or are flagged to always update.
 * Draw renders that rebuilt list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace DorroRix
{
public class MIRIZOEntityEngine
{
	private static MIRIZOEntityEngine instance;
	private MIRIZOEntityEngine()
	{
		this.customLoadContent();
	}
	  
	/// <summary>
	/// Both lists are static, so they are shared by the single instance and hold their contents
	/// until ClearEntities.
	/// </summary>
	private static List<Entity> entityList = new List<Entity>();
	private static List<Entity> activeEntities = new List<Entity>();
	  
	public static MIRIZOEntityEngine GetInstance()
	{
		if (instance == null)
		{
			instance = new MIRIZOEntityEngine();
		}
		return instance;
	}

	private void customLoadContent()
	{
	}
	
	public static List<Entity> AllEntities
	{
		get { return entityList; }
	}

	public static List<Entity> ActiveEntities
	{
		get { return activeEntities; }
	}

	public static void ClearEntities()
	{
		entityList.Clear();
		activeEntities.Clear();
	}

	public static List<T> FindAll<T>() where T : Entity
	{
		List<T> list = new List<T>();
		foreach (Entity item in AllEntities)
		{
			if (item is T)
			{
				list.Add( (T)item );
			}
		}
		return list;
	}

	public static List<T> FindAllActive<T>() where T : Entity
	{
		List<T> list = new List<T>();
		foreach (Entity item in ActiveEntities)
		{
			if (item is T)
			{
				list.Add( (T)item );
			}
		}
		return list;
	}

	private static T getOrMakeEntity<T> () where T : Entity, new()
	{
		foreach (Entity item in entityList)
		{
			// Any dead entity whose runtime type is T or derives from T is reused after Initialize
			// resets it; only when none is found is a new T allocated and added to the pool.
			if (item is T && !item.Alive)
			{
				T t = (T)item;
				t.Initialize();
				return t;
			}
		}
		T t2 = new T ();
		t2.Initialize();
		entityList.Add (t2);
		return t2;
	}	

	public static T MakeGenericEntity<T> (Vector2 center, Vector2 velocity) where T : Entity, new()
	{
		T entity = getOrMakeEntity<T> ();
		entity.Teleport (center);
		entity.Velocity = velocity;
		return entity;
	}

	public static MovingPlatform MakeMovingPlatform(Vector2 center, int width, int height, Vector2 positionOn)
	{
		MovingPlatform entity = MakeGenericEntity<MovingPlatform>( center, Vector2.Zero );
		entity.SetDimensions( width, height );
		entity.Position_Off = center;
		entity.Position_On = positionOn;
        return entity;
	}

    public static WeightPlatform MakeWeightPlatform(Vector2 center, int width, int height, float minY, float maxY)
    {
        WeightPlatform entity = MakeGenericEntity<WeightPlatform>(center, Vector2.Zero);
        entity.SetParameters(width, height, center.Y, minY, maxY);
        return entity;
    }
	
	public static void Update( GameTime gameTime )
	{
		foreach (Entity entity in ActiveEntities)
		{
			entity.Update( gameTime.ElapsedGameTime.Milliseconds );
		}
		activeEntities.Clear();
		foreach (Entity entity2 in entityList)
		{
			if (entity2.Alive)
			{
				if (!entity2.AlwaysUpdate)
				{
					// The overlap test uses strict comparisons, so an entity whose MinX equals the
					// view's Right edge, only touching it, is skipped.
					if (!(entity2.MinX < Game1.Camera.ViewArea.Right))
					{
						continue;
					}
					if (!(entity2.MaxX > Game1.Camera.ViewArea.Left))
					{
						continue;
					}
					if (!(entity2.MinY < Game1.Camera.ViewArea.Bottom))
					{
						continue;
					}
					if (!(entity2.MaxY > Game1.Camera.ViewArea.Top))
					{
						continue;
					}
				}
				activeEntities.Add(entity2);
			}
		}
		// Sort relies on Entity's own comparison to fix the order in which Draw renders the list.
		activeEntities.Sort();
	}
	
	public static void Draw(SpriteBatch spriteBatch)
	{
		foreach (Entity entity in ActiveEntities)
		{
			entity.Draw( spriteBatch );
		}
	}
}
}
