/*
 * Draws a model placed relative to one owner object: a player, tracking missile, laser beam, NPC
 * or alien missile. Each constructor sets at most one owner and builds the model. The player
 * constructor and the scripted NPC constructor read values from a shared directive list by moving
 * a global index forward, so the order of construction decides which entries each instance gets.
 * At draw time the owner's current position and rotation are looked up, the offset is rotated into
 * place, and the scale grows with the manager's elapsed time. A per-draw spin is added as well,
 * and reading the rotation matrix advances that spin.
 */
using Microsoft.Xna.Framework;
using OD_Online.Game;
using OD_Online.Npcs;
using OD_Online.User;

namespace OD_Online.Materials {
	public class Shrapnel_Singularity {
		/// <summary>
		/// Spin angles in radians that build up over time; each read of shrapnelRotationMatrix adds
		/// the anglocity to them, and Draw applies them.
		/// </summary>
		float yRotation;
		float xRotation;
		float zRotation;
		public Game_Player MyGamePlayer { get; set; }
		public Tracking_Missile_Singularity MyTrackingMissile { get; set; }
		public Laser_Beam_Singularity MyLaserBeam { get; set; }
		public Npc_Singularity MyNpc { get; set; }
		public Alien_Missile_Singularity MyAlienMissile { get; set; }
		public eModel MyEModel { get; set; }
		public Shrapnel_Manager MyShrapnelManager { get; set; }
		public string MyName { get; set; }
		public string MyAssetName { get; set; }
		public float xPositionOffset { get; set; }
		public float yPositionOffset { get; set; }
		public float zPositionOffset { get; set; }
		public Vector3 MyPositionOffset {
			get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
			set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; }
		}
		public Vector3 MyPositionChange {
			get { return Vector3.Zero; }
		}
		public float xRotationOffset { get; set; }
		public float yRotationOffset { get; set; }
		public float zRotationOffset { get; set; }
		public Vector3 MyRotationOffset {
			get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
			set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; }
		}
		public float xScale { get; set; }
		public float yScale { get; set; }
		public float zScale { get; set; }
		public Vector3 MyScale {
			get { return new Vector3(xScale, yScale, zScale); }
			set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
		}
		public float xVelocity { get; set; }
		public float yVelocity { get; set; }
		public float zVelocity { get; set; }
		public Vector3 MyVelocity {
			get { return new Vector3(xVelocity, yVelocity, zVelocity); }
			set { xVelocity = value.X; yVelocity = value.Y; zVelocity = value.Z; }
		}
		public float xAnglocity { get; set; }
		public float yAnglocity { get; set; }
		public float zAnglocity { get; set; }
		public Vector3 MyAnglocity {
			get { return new Vector3(xAnglocity, yAnglocity, zAnglocity); }
			set { xAnglocity = value.X; yAnglocity = value.Y; zAnglocity = value.Z; }
		}
		public float xScalocity { get; set; }
		public float yScalocity { get; set; }
		public float zScalocity { get; set; }
		public Vector3 MyScalocity {
			get { return new Vector3(xScalocity, yScalocity, zScalocity); }
			set { xScalocity = value.X; yScalocity = value.Y; zScalocity = value.Z; }
		}
		/// <summary>
		/// Multiplies scalocity times elapsed time to give scale growth; see ScalarChange.
		/// </summary>
		public float ScalocityCalibration = .1f;
		/// <summary>
		/// Reads entries from the shared player directive list, starting at the current index: the
		/// name, the asset name, then six groups of three values. The groups are position offset,
		/// rotation offset in degrees, scale, velocity, anglocity in degrees and scalocity, and two
		/// entries are skipped before each group. One call moves the index forward by 32, so the
		/// next reader starts right after this instance.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager, Game_Player gamePlayer) {
			MyGamePlayer = gamePlayer;
			MyShrapnelManager = manager;
			MyName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
			MyAssetName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
			MyEModel = new eModel(this, gamePlayer);
			Program.Script.IdxGamePlayerDirectives += 2;
			xPositionOffset = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			yPositionOffset = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			zPositionOffset = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			Program.Script.IdxGamePlayerDirectives += 2;
			// Degrees from the script are converted to radians; for example, 90 becomes about
			// 1.5708.
			xRotationOffset = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			yRotationOffset = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			zRotationOffset = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			Program.Script.IdxGamePlayerDirectives += 2;
			xScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			yScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			zScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			Program.Script.IdxGamePlayerDirectives += 2;
			xVelocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			yVelocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			zVelocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			Program.Script.IdxGamePlayerDirectives += 2;
			xAnglocity = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			yAnglocity = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			zAnglocity = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
			// The three anglocity values read just above are overwritten with a fixed 0.004
			// radians per read, but the reads still move the index forward.
			xAnglocity = 0.004f;
			yAnglocity = 0.004f;
			zAnglocity = 0.004f;
			Program.Script.IdxGamePlayerDirectives += 2;
			xScalocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			yScalocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
			zScalocity = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
		}
		/// <summary>
		/// Takes the name and asset name from the NPC directive list, moving that shared index
		/// forward by two. The model is built from the assetName argument, not from the MyAssetName
		/// just read, and the owner is the manager's NPC.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager, string assetName, string[] effects, string[] reflections) {
			MyShrapnelManager = manager;
			MyNpc = manager.MyNpc;
			MyName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
			MyAssetName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
			MyEModel = new eModel(this, assetName, effects, reflections);
		}
		/// <summary>
		/// The Z offset of 20 is turned by the missile's flight rotation in ShrapnelPosition, so
		/// the instance sits 20 units along the missile's rotated Z axis.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager, Tracking_Missile_Singularity trackingMissile) {
			MyShrapnelManager = manager;
			MyTrackingMissile = trackingMissile;
			MyEModel = new eModel(this, eModel.TrackingMissileShrapnel);
			xPositionOffset = .0f;
			yPositionOffset = .0f;
			zPositionOffset = 20.0f;
			xRotationOffset = .0f;
			yRotationOffset = .0f;
			zRotationOffset = .0f;
			MyScale = new Vector3(5.0f);
			MyScalocity = new Vector3(20.0f);
		}
		/// <summary>
		/// The position and rotation offsets stay at zero, so the model is centred on the NPC's
		/// current path position.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager, Npc_Singularity npc) {
			MyShrapnelManager = manager;
			MyNpc = npc;
			MyEModel = new eModel(this, eModel.NpcShrapnelGel);

			MyScale = new Vector3(5.0f);
			MyScalocity = new Vector3(20.0f);
			yAnglocity = 0.004f;
			zAnglocity = 0.004f;
			xAnglocity = 0.004f;
		}
		/// <summary>
		/// Scalocity is 3 here instead of 20, so this model grows more slowly than the other
		/// owners' models.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager, Laser_Beam_Singularity laserBeam) {
			MyShrapnelManager = manager;
			MyLaserBeam = laserBeam;
			MyEModel = new eModel(this, eModel.LaserMissileShrapnel);
			xPositionOffset = .0f;
			yPositionOffset = .0f;
			zPositionOffset = 20.0f;
			MyScale = new Vector3(5.0f);
			MyScalocity = new Vector3(3.0f);
		}
		public Shrapnel_Singularity(Shrapnel_Manager manager, Alien_Missile_Singularity alienMissile) {
			MyShrapnelManager = manager;
			MyAlienMissile = alienMissile;
			MyEModel = new eModel(this, eModel.AlienMissileShrapnel);
			MyScale = new Vector3(5.0f);
			MyScalocity = new Vector3(20.0f);
		}
		/// <summary>
		/// No owner is set, so SelectedPosition and SelectedRotation fall back to Vector3.Zero.
		/// </summary>
		public Shrapnel_Singularity(Shrapnel_Manager manager) {
			MyShrapnelManager = manager;
		}
		/// <summary>
		/// Each read adds the anglocity to the three spin angles, so this getter has a side effect.
		/// Draw reads it twice, once directly and once through ShrapnelPosition, so the spin
		/// advances twice per draw. The matrix it returns leaves out the spin angles; Draw applies
		/// them separately.
		/// </summary>
		Matrix shrapnelRotationMatrix {
			get {
				Vector3 rotation = SelectedRotation;
				yRotation += yAnglocity;
				xRotation += xAnglocity;
				zRotation += zAnglocity;
				 // CreateFromYawPitchRoll takes Y as yaw, X as pitch and Z as roll. The fixed
				 // offset rotation comes first, then the owner's rotation.
				 return Matrix.CreateFromYawPitchRoll(yRotationOffset, xRotationOffset, zRotationOffset) * Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z);
			}
		}
		/// <summary>
		/// Owners are checked in a fixed order: player, tracking missile, laser, NPC, then alien
		/// missile. The first one that is set wins.
		/// </summary>
		public Vector3 SelectedPosition {
			get { if (MyGamePlayer != null) { 
					return MyGamePlayer.MyPosition; 
				} else if (MyTrackingMissile != null) { 
					return MyTrackingMissile.InFlightPosition;
				} else if (MyLaserBeam != null) { 
					return MyLaserBeam.DetonationPoint;
				} else if (MyNpc != null) { 
					return MyNpc.MyPathPointManager.CurrentPosition;
				} else if (MyAlienMissile != null) {
					return MyAlienMissile.CurrentPosition; }
				return Vector3.Zero;
			}
		}
		/// <summary>
		/// Uses the same owner order as SelectedPosition. A laser beam gives its flight rotation
		/// here but its detonation point as the position.
		/// </summary>
		public Vector3 SelectedRotation {
			get {
				if (MyGamePlayer != null) {
					return MyGamePlayer.MyRotation;
				} else if (MyTrackingMissile != null) {
					return MyTrackingMissile.InFlightRotation;
				} else if (MyLaserBeam != null) { 
					return MyLaserBeam.InFlightRotation;
				} else if (MyNpc != null) { 
					return MyNpc.MyPathPointManager.CurrentRotation;
				} else if (MyAlienMissile != null) {
					return MyAlienMissile.CurrentRotation;
				}
				return Vector3.Zero; 
			}
		}
		/// <summary>
		/// The offset is turned by the offset-plus-owner rotation and then added to the owner's
		/// position. For example, an offset of (0,0,20) with no rotation lands 20 units along Z
		/// from the owner.
		/// </summary>
		public Vector3 ShrapnelPosition {
			get {
				return SelectedPosition + 
					Vector3.Transform(MyPositionOffset, shrapnelRotationMatrix);
			}
		}
		/// <summary>
		/// The manager holds the elapsed time, so all instances under one manager grow in step.
		/// </summary>
		public int TimeElapsed { 
			get { return MyShrapnelManager.TimeElapsed; } 
		}
		public float xScalarChange { 
			get { return xScalocity * TimeElapsed * ScalocityCalibration; }
		}
		public float yScalarChange { 
			get { return yScalocity * TimeElapsed * ScalocityCalibration; }
		}
		public float zScalarChange { 
			get { return zScalocity * TimeElapsed * ScalocityCalibration; }
		}
		/// <summary>
		/// Example: scalocity 20, elapsed time 50 and calibration 0.1 give 100 per axis, so a base
		/// scale of 5 is drawn at 105.
		/// </summary>
		public Vector3 ScalarChange { 
			get { return new Vector3(xScalarChange, yScalarChange, zScalarChange); }
		}
		string fxFile {
			get { return MyEModel.MyMeshes[0].FxFile; }
		}
		/// <summary>
		/// Builds one world matrix per draw. Matrices compose left to right, so the scale is
		/// applied first, then the offset and owner rotation, then the spin about X, Y and Z, and
		/// finally the move to the computed position.
		/// </summary>
		public void Draw(Camera camera) {
			Vector3 shrapnelPosition = ShrapnelPosition;

			Matrix world = Matrix.CreateScale(MyScale + ScalarChange) *
				shrapnelRotationMatrix *
				Matrix.CreateRotationX(xRotation) *
				Matrix.CreateRotationY(yRotation) *
				Matrix.CreateRotationZ(zRotation) *
				Matrix.CreateTranslation(shrapnelPosition);
			for (int i = 0; i < MyEModel.MyMeshes.Count; i++) {
				eMesh mesh = MyEModel.MyMeshes[i];
				// Each mesh's bone transform is placed before the world matrix, so the parts keep
				// their layout relative to the model root.
				Matrix meshWorld = MyEModel.ModelTransforms[mesh.MyBaseMesh.ParentBone.Index] * world;
				mesh.Draw(meshWorld, camera);
			}
		}
	}
}
