// Small working replacement for Farseer Physics 2 (the members CheeseSmash calls): gravity, impulses,
// circle and axis-aligned rectangle collisions that call OnCollision and bounce with restitution and friction.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics
{
	public class PhysicsSimulator
	{
		readonly Vector2 gravity;
		readonly List<Body> bodies = new List<Body>();
		readonly List<Geom> geoms = new List<Geom>();

		public PhysicsSimulator(Vector2 gravity) => this.gravity = gravity;

		public void Add(Body body) => bodies.Add(body);

		public void Add(Geom geom) => geoms.Add(geom);

		public void Update(float dt)
		{
			foreach (var b in bodies)
				if (!b.IsStatic)
				{
					b.LinearVelocity += gravity * dt;
					b.Position += b.LinearVelocity * dt;
					b.Rotation += b.AngularVelocity * dt;
				}
			for (int i = 0; i < geoms.Count; i++)
				for (int j = i + 1; j < geoms.Count; j++)
					Collide(geoms[i], geoms[j]);
		}

		/// <summary>
		/// Contacts never change rotation or angular velocity and rectangles are tested unrotated,
		/// unlike Farseer, which turns geometry with its body and applies angular impulses.
		/// </summary>
		static void Collide(Geom a, Geom b)
		{
			float ia = a.Body.IsStatic ? 0 : 1 / a.Body.Mass, ib = b.Body.IsStatic ? 0 : 1 / b.Body.Mass;
			if (ia + ib == 0 || !Geom.Contact(a, b, out Vector2 normal, out float depth))
				return;
			// The list holds one point here; Farseer can report several per pair.
			var contacts = new ContactList { a.Position + normal * depth };
			bool stands = a.OnCollision?.Invoke(a, b, contacts) ?? true;
			if (!(b.OnCollision?.Invoke(b, a, contacts) ?? true) || !stands)
				return;
			a.Body.Position -= normal * depth * ia / (ia + ib);
			b.Body.Position += normal * depth * ib / (ia + ib);
			var relative = b.Body.LinearVelocity - a.Body.LinearVelocity;
			float closing = Vector2.Dot(relative, normal);
			if (closing >= 0)
				return;
			float j = -(1 + Math.Max(a.RestitutionCoefficient, b.RestitutionCoefficient)) * closing / (ia + ib);
			var tangent = new Vector2(-normal.Y, normal.X);
			float limit = j * a.FrictionCoefficient * b.FrictionCoefficient;
			float f = MathHelper.Clamp(-Vector2.Dot(relative, tangent) / (ia + ib), -limit, limit);
			var impulse = normal * j + tangent * f;
			a.Body.LinearVelocity -= impulse * ia;
			b.Body.LinearVelocity += impulse * ib;
		}
	}
}

namespace FarseerGames.FarseerPhysics.Dynamics
{
	public class Body
	{
		public float Mass { get; internal set; }
		public Vector2 Position { get; set; }
		public float Rotation { get; set; }
		public Vector2 LinearVelocity { get; set; }
		public float AngularVelocity { get; set; }
		public bool IsStatic { get; set; }

		public void ApplyImpulse(Vector2 impulse) => LinearVelocity += impulse / Mass;
	}
}

namespace FarseerGames.FarseerPhysics.Collisions
{
	public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

	public class ContactList : List<Vector2> { }

	public class Geom
	{
		internal Body Body;
		internal float Radius;
		internal Vector2 Size;

		public Vector2 Position => Body.Position;
		public float Rotation => Body.Rotation;
		public float RestitutionCoefficient { get; set; }
		public float FrictionCoefficient { get; set; }
		public CollisionEventHandler OnCollision;

		// Whether a and b overlap; the normal points from a to b.
		internal static bool Contact(Geom a, Geom b, out Vector2 normal, out float depth)
		{
			if (a.Radius > 0 && b.Radius == 0)
			{
				bool touching = Contact(b, a, out normal, out depth);
				normal = -normal;
				return touching;
			}
			var d = b.Position - a.Position;
			var overlap = (a.Size + b.Size) / 2 - new Vector2(Math.Abs(d.X), Math.Abs(d.Y));
			if (a.Radius > 0 || b.Radius > 0 && !(overlap.X > b.Radius && overlap.Y > b.Radius))
			{
				var nearest = a.Position + Vector2.Clamp(d, -a.Size / 2, a.Size / 2);
				var gap = b.Position - nearest;
				normal = gap == Vector2.Zero ? Vector2.UnitY : Vector2.Normalize(gap);
				depth = a.Radius + b.Radius - gap.Length();
				return depth > 0;
			}
			bool alongX = overlap.X < overlap.Y;
			normal = alongX ? new Vector2(Math.Sign(d.X), 0) : new Vector2(0, Math.Sign(d.Y));
			depth = alongX ? overlap.X : overlap.Y;
			return overlap.X > 0 && overlap.Y > 0;
		}
	}
}

namespace FarseerGames.FarseerPhysics.Factories
{
	public class BodyFactory
	{
		public static BodyFactory Instance { get; } = new BodyFactory();

		/// <summary>
		/// Sizes only give mass here; Farseer also sets the moment of inertia from the width and
		/// height or the radius.
		/// </summary>
		public Body CreateRectangleBody(float width, float height, float mass) => new Body { Mass = mass };

		public Body CreateCircleBody(float radius, float mass) => new Body { Mass = mass };
	}

	public class GeomFactory
	{
		public static GeomFactory Instance { get; } = new GeomFactory();

		public Geom CreateRectangleGeom(Body body, float width, float height) => new Geom { Body = body, Size = new Vector2(width, height) };

		/// <summary>
		/// numberOfEdges is ignored and the circle stays exact, where Farseer builds a polygon with
		/// that many edges.
		/// </summary>
		public Geom CreateCircleGeom(Body body, float radius, int numberOfEdges) => new Geom { Body = body, Radius = radius };
	}
}
