/*
 * Wraps one loaded XNA Model for a game object, holding its absolute bone transforms and one eMesh
 * per model mesh. Each constructor sets the back-reference for one kind of owner, loads the asset
 * through the game's content manager, copies the bone transforms, and then builds the meshes in
 * the model's mesh order. The player, NPC and scene paths read the asset path from shared
 * Program.Script directive arrays and advance the matching shared index, so building one of them
 * moves script state that later reads depend on. The projectile and shrapnel paths use fixed asset
 * paths and pair each mesh index with an effect name and a reflection name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OD_Online.User;
using OD_Online.Npcs;
using OD_Online.Game_Pieces;

namespace OD_Online.Materials
{
	public class eModel
	{
		/// <summary>
		/// Only the back-reference that matches the constructor used is set; the others stay null.
		/// </summary>
		public Game_Piece_Singularity MyPersistentGamePiece { get; set; }
		public Tracking_Missile_Singularity MyTrackingMissile { get; set; }
		public Laser_Beam_Singularity MyLaserBeam { get; set; }
		public Game_Player MyGamePlayer { get; set; }
		public Npc_Singularity MyNpc { get; set; }
		public Alien_Missile_Singularity MyAlienMissile { get; set; }
		public Shrapnel_Singularity MyShrapnel { get; set; }
		public Model BaseModel { get; set; }
		/// <summary>
		/// Filled once, at construction, with one matrix per bone, so it holds the bone pose as
		/// loaded.
		/// </summary>
		public Matrix[] ModelTransforms { get; set; }
		public List<eMesh> MyMeshes { get; set; }
		public string MyAssetName { get; set; }
		public string MyName { get; set; }
		/// <summary>
		/// Indexed by mesh position in the tracking missile model, so that model can have at most
		/// three meshes before the loop runs past the array.
		/// </summary>
		private static string[] missileEffects = 
			{ 
				"Effects/Tracking Missile/Tracking Missile 0",
				"Effects/Tracking Missile/Tracking Missile 1", 
				"Effects/Tracking Missile/Tracking Missile 2" 
			};
		/// <summary>
		/// Paired with missileEffects by index, so the entry at each position goes with the effect
		/// at the same position.
		/// </summary>
		private static string[] missileReflections = 
			{
				"Reflection Sources/Fractal Terrain",
				"Reflection Sources/Space", 
				"Reflection Sources/Vue1" 
			};
		/// <summary>
		/// Used for the alien missile model, which therefore can have at most two meshes; paired by
		/// index with hunterMissileReflections.
		/// </summary>
		private static string[] hunterMissileEffects = 
			{
				"Effects/Hunter Missile/Hunter Missile 0",
				"Effects/Hunter Missile/Hunter Missile 1" 
			};
		private static string[] hunterMissileReflections = 
			{ 
				"Reflection Sources/glorious morning",
				"Reflection Sources/Vue1" 
			};

		/// <summary>
		/// These codes select the branch in the shrapnelType constructor, and AlienMissileShrapnel
		/// has no branch there.
		/// </summary>
		public static int AlienMissileShrapnel = 0;
		public static int NpcShrapnelGel = 1;
		public static int TrackingMissileShrapnel = 2;
		public static int LaserMissileShrapnel = 3;
		private string trackingMissileGel = "Shrapnel/Tracking Missile Gel";
		private string laserMissileGel = "Shrapnel/Laser Missile Gel";
		private string npcShrapnelGel = "Shrapnel/Npc Gel";

		public eModel (Game_Player gamePlayer)
		{ //generic
			MyGamePlayer = gamePlayer;
			// The index is reset to 2 and post-incremented, so the asset path comes from entry 2
			// and the index becomes 3.
			Program.Script.IdxGamePlayerDirectives = 2;
			MyAssetName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
			// The name is the text after the last backslash; forward slashes are not split. With
			// no backslash, LastIndexOf gives -1, so offset is 0 and the whole path is kept. For
			// "A\B\Ship", offset is 4 and count is 4, which gives "Ship".
			int offset = MyAssetName.LastIndexOf ("\\") + 1;
			int count = MyAssetName.Length - offset;
			MyName = MyAssetName.Substring (offset, count);
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (MyAssetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			// Skips one more entry, so the shared index ends at 4 after this constructor.
			Program.Script.IdxGamePlayerDirectives++;
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				// Each mesh receives the player itself rather than this model.
				MyMeshes.Add (new eMesh (gamePlayer, BaseModel.Meshes [i]));
			}
		}

		public eModel (Npc_Singularity npc)
		{ //generic
			MyNpc = npc;
			// Same read pattern as the player path: the path is read from entry 2, and the index
			// ends at 4 after the bump below.
			Program.Script.IdxNpcDirectives = 2;
			MyAssetName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
			int offset = MyAssetName.LastIndexOf ("\\") + 1;
			int count = MyAssetName.Length - offset;
			MyName = MyAssetName.Substring (offset, count);
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (MyAssetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			Program.Script.IdxNpcDirectives++;
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				MyMeshes.Add (new eMesh (npc, BaseModel.Meshes [i]));
			}
		}

		public eModel (Tracking_Missile_Singularity trackingMissile)
		{
			MyTrackingMissile = trackingMissile;
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> ("Models/Projectiles/Tracking Missile");
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				// Mesh i takes effect i and reflection i from the two static arrays.
				MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], missileEffects [i], missileReflections [i]));
			}
		}

		public eModel (Laser_Beam_Singularity laserBeam)
		{
			MyLaserBeam = laserBeam;
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> ("Models/Projectiles/Lazer Beam");
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				// Every mesh of the beam model gets the same effect and reflection.
				MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], "Effects/Laser Beam", "Reflection Sources/Fractal Terrain"));
			}
		}

		public eModel (Alien_Missile_Singularity alienMissile)
		{
			MyAlienMissile = alienMissile;
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> ("Models/Projectiles/Alien Missile");
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], hunterMissileEffects [i], hunterMissileReflections [i]));
			}
		}

		void initByScript ()
		{ 	// Program.Script.IdxSceneDirectives must have been previously set
			// The index is incremented before reading, so a starting index k reads entry k+1 and
			// leaves the index at k+3. For example, 5 reads 6 and ends at 8.
			Program.Script.IdxSceneDirectives++;
			MyAssetName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];
			int offset = MyAssetName.LastIndexOf ("\\") + 1;
			int count = MyAssetName.Length - offset;
			MyName = MyAssetName.Substring (offset, count);
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (MyAssetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			Program.Script.IdxSceneDirectives++;
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				// Unlike the player and NPC paths, each mesh receives this model as its owner.
				MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i]));
			}
		}

		public eModel (Game_Piece_Singularity gamePiece)	
		{
			MyPersistentGamePiece = gamePiece; 
			// The asset comes from the scene directives, so each game piece built this way
			// advances the shared scene index by three.
			initByScript ();
		}
		///Shrapnel///
		public eModel (Shrapnel_Singularity shrapnel, Game_Player gamePlayer)
		{
			MyShrapnel = shrapnel;
			// Advances the player directive index by three without reading any entry, because the
			// asset path is fixed.
			Program.Script.IdxGamePlayerDirectives+=3;
			MyAssetName = "Shrapnel/User Gel";
			MyName = "User Gel";
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (MyAssetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				MyMeshes.Add (new eMesh (gamePlayer, shrapnel, BaseModel.Meshes [i]));
			}
		}

		public eModel (Shrapnel_Singularity shrapnel, Npc_Singularity npc)
		{
			MyShrapnel = shrapnel;
			Program.Script.IdxNpcDirectives+=3;
			// Advances the NPC directive index by three without reading. MyName is not assigned on
			// this path.
			MyAssetName = "Shrapnel/Npc Gel";
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (MyAssetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				MyMeshes.Add (new eMesh (npc, shrapnel, BaseModel.Meshes [i]));
			}
		}

		/// <summary>
		/// shrapnelType chooses the gel type from the public static codes; any other value, including
		/// AlienMissileShrapnel, leaves BaseModel and ModelTransforms null and MyMeshes empty.
		/// </summary>
		public eModel (Shrapnel_Singularity shrapnel, int shrapnelType)
		{
			MyShrapnel = shrapnel;
			MyMeshes = new List<eMesh> ();
			// The checks are separate ifs, but the codes are distinct, so at most one branch runs.
			if (shrapnelType == TrackingMissileShrapnel) {
				BaseModel = Program.MyOutpostDefender.Content.Load<Model> (trackingMissileGel);
				ModelTransforms = new Matrix[BaseModel.Bones.Count];
				BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
				for (int i = 0; i < BaseModel.Meshes.Count; i++) {
					MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], "Effects/Tracking Missile Explosion", "Reflection Sources/Fractal Terrain"));
				}
			}
			if (shrapnelType == LaserMissileShrapnel) {
				BaseModel = Program.MyOutpostDefender.Content.Load<Model> (laserMissileGel);
				ModelTransforms = new Matrix[BaseModel.Bones.Count];
				BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
				for (int i = 0; i < BaseModel.Meshes.Count; i++) {
					MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], "Effects/Laser Missile Explosion", "Reflection Sources/Fractal Terrain"));
				}
			}
			if (shrapnelType == NpcShrapnelGel) {
				BaseModel = Program.MyOutpostDefender.Content.Load<Model> (npcShrapnelGel);
				ModelTransforms = new Matrix[BaseModel.Bones.Count];
				BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
				for (int i = 0; i < BaseModel.Meshes.Count; i++) {
					MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], "Effects/Npc Gel", "Reflection Sources/Fractal Terrain"));
				}
			}
		}

		/// <summary>
		/// The effects and reflections arrays must have at least as many entries as the model has
		/// meshes, since mesh i reads entry i of each.
		/// </summary>
		public eModel (Shrapnel_Singularity shrapnel, string assetName, string[] effects, string[] reflections)
		{
			MyShrapnel = shrapnel;
			MyAssetName = assetName;
			// Same name extraction as the script paths: the text after the last backslash, or the
			// whole path when the path has none.
			int offset = assetName.LastIndexOf ("\\") + 1;
			int count = assetName.Length - offset;
			MyName = assetName.Substring (offset, count);
			BaseModel = Program.MyOutpostDefender.Content.Load<Model> (assetName);
			ModelTransforms = new Matrix[BaseModel.Bones.Count];
			BaseModel.CopyAbsoluteBoneTransformsTo (ModelTransforms);
			MyMeshes = new List<eMesh> ();
			for (int i = 0; i < BaseModel.Meshes.Count; i++) {
				MyMeshes.Add (new eMesh (this, BaseModel.Meshes [i], effects [i], reflections [i]));
			}
		}
	}
}
