/*
 * Maps packet objects to and from byte-keyed parameter dictionaries. Subclasses mark properties
 * with PacketParameterAttribute. On the first SetValue or GetPacket call for a runtime type, the
 * base class scans those properties and emits a DynamicMethod that copies each one to or from its
 * dictionary code. It then caches the delegate per type in one of two static dictionaries shared
 * by all threads. Later calls for that type run the cached delegate directly. Failures are caught
 * and passed to SetErrorMessage, which clears IsValid and keeps the exception text for
 * GetErrorMessage.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Garnorex.Photon.Packet
{
    public abstract class PacketBase
    {
        /// <summary>
        /// Per runtime type, holds the emitted delegate that assigns dictionary values to the
        /// marked properties; SetValue fills it lazily and guards it by locking on the dictionary
        /// itself.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, System.Action<PacketBase, System.Collections.Generic.Dictionary<byte, object>>> setValueMethodList = new System.Collections.Generic.Dictionary<System.Type, System.Action<PacketBase, System.Collections.Generic.Dictionary<byte, object>>>();
        /// <summary>
        /// Per runtime type, holds the emitted delegate that builds a dictionary from the marked
        /// properties; GetPacket fills it lazily under a lock on this dictionary.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, System.Func<PacketBase, System.Collections.Generic.Dictionary<byte, object>>> getPacketMethodList = new System.Collections.Generic.Dictionary<System.Type, System.Func<PacketBase, System.Collections.Generic.Dictionary<byte, object>>>();

        /// <summary>
        /// Holds the text of the last recorded failure, usually an exception's ToString; it is null
        /// until something is recorded.
        /// </summary>
        private string errorMessage;

        public static string getCacheTypeName()
        {
            return "ILGenerator";
        }
        /// <summary>
        /// Counts the packet types that have a cached set-value delegate, so it grows by one the
        /// first time SetValue emits for each new type.
        /// </summary>
        public static int getRefSize()
        {
            return setValueMethodList.Count;
        }

        /// <summary>
        /// Identifies the packet kind; PacketCollection stores it beside each packet's dictionary.
        /// </summary>
        public abstract byte Code { get; }

        /// <summary>
        /// Starts true and becomes false when a failure is recorded; only SetErrorMessage(true,
        /// ...) sets it back to true.
        /// </summary>
        public bool IsValid { get; private set; }

        public PacketBase()
        {
            this.IsValid = true;
        }

        /// <summary>
        /// Loads the properties from parameters during construction; a failure does not throw but
        /// leaves IsValid false with the exception text stored.
        /// </summary>
        public PacketBase(System.Collections.Generic.Dictionary<byte, object> parameters)
        {
            this.IsValid = true;
            this.SetValue(parameters);
        }

        protected void SetErrorMessage(string errorMessage)
        {
            this.SetErrorMessage(false, errorMessage);
        }

        /// <summary>
        /// Overwrites any earlier message, so only the latest failure is kept.
        /// </summary>
        protected void SetErrorMessage(bool valid, string errorMessage)
        {
            this.IsValid = valid;
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Returns an empty string rather than null when nothing has been recorded.
        /// </summary>
        public string GetErrorMessage()
        {
            if (this.errorMessage == null)
                return string.Empty;
            return this.errorMessage;
        }

        /// <summary>
        /// Returns true when every marked property was assigned without an exception. A missing
        /// required code makes the dictionary indexer throw, and a value of the wrong type makes
        /// the unbox or cast throw. In either case the exception is caught and recorded, and false
        /// is returned. Properties assigned before the failing one keep their new values.
        /// </summary>
        public virtual bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
        {
            try
            {
                System.Action<PacketBase, System.Collections.Generic.Dictionary<byte, object>> setValueMethod;

                // The first lookup takes the lock briefly for the common cached case. The second
                // lookup under the lock ensures only one thread emits the method for a type.
                bool cached;
                lock (setValueMethodList)
                {
                    cached = setValueMethodList.TryGetValue(this.GetType(), out setValueMethod);
                }
                if (!cached)
                {
                    lock (setValueMethodList)
                    {
                        if (!setValueMethodList.TryGetValue(this.GetType(), out setValueMethod))
                        {
                            // The emitted method takes the packet as argument 0 and the dictionary
                            // as argument 1 and returns nothing, matching the Action delegate it
                            // becomes.
                            var types = new System.Type[] { typeof(PacketBase), typeof(System.Collections.Generic.Dictionary<byte, object>) };
                            var setValueMethodInfo = new System.Reflection.Emit.DynamicMethod("IlSetValue", null, types);
                            var generater = setValueMethodInfo.GetILGenerator();

                            // The emitted code calls the dictionary's indexer getter and
                            // ContainsKey to read entries.
                            var pitem = typeof(System.Collections.Generic.Dictionary<byte, object>).GetProperty("Item").GetGetMethod();
                            var pcontains = typeof(System.Collections.Generic.Dictionary<byte, object>).GetMethod("ContainsKey");
                            // Only public properties carrying PacketParameterAttribute are
                            // handled; each one adds a block of IL in the order GetProperties
                            // returns them.
                            foreach (var property in this.GetType().GetProperties())
                            {
                                var attribute = System.Attribute.GetCustomAttribute(property, typeof(PacketParameterAttribute)) as PacketParameterAttribute;
                                if (attribute == null)
                                    continue;
                                var code = attribute.Code;

                                // Looks the property up again by name on the runtime type to get
                                // its public setter.
                                var psetter = this.GetType().GetProperty(property.Name).GetSetMethod();

                                // Optional parameters are wrapped in a ContainsKey test. When the
                                // code is absent, the branch jumps past the setter call and the
                                // property keeps its current value.
                                if (attribute.IsOptional)
                                {
                                    var label = generater.DefineLabel();
                                    generater.Emit(OpCodes.Ldarg_1);
                                    generater.Emit(OpCodes.Ldc_I4_S, code);
                                    generater.Emit(OpCodes.Callvirt, pcontains);
                                    generater.Emit(OpCodes.Brfalse_S, label);
                                    generater.Emit(OpCodes.Ldarg_0);
                                    // Argument 0 is typed as PacketBase, so it is cast to the
                                    // runtime type before that type's setter is called on it.
                                    generater.Emit(OpCodes.Castclass, this.GetType());
                                    generater.Emit(OpCodes.Ldarg_1);
                                    generater.Emit(OpCodes.Ldc_I4_S, code);
                                    generater.Emit(OpCodes.Callvirt, pitem);
                                    if (property.PropertyType.IsByRef)
                                    {
                                        generater.Emit(OpCodes.Castclass, property.PropertyType);
                                    }
                                    else
                                    {
                                        // A nullable enum property is handled separately. A boxed
                                        // non-null value is unboxed as the enum and wrapped by
                                        // Nullable's constructor. An entry stored as null under
                                        // the code unboxes directly into a nullable with no value.
                                        if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(System.Nullable<>) && property.PropertyType.GetGenericArguments()[0].IsEnum)
                                        {
                                            var vNull = generater.DefineLabel();
                                            var vCast = generater.DefineLabel();

                                            // Dup keeps a copy of the boxed value, so the null
                                            // comparison can consume one while the other stays for
                                            // the unbox.
                                            generater.Emit(OpCodes.Dup);
                                            generater.Emit(OpCodes.Ldnull);
                                            generater.Emit(OpCodes.Beq_S, vNull);
                                            generater.Emit(OpCodes.Unbox_Any, property.PropertyType.GetGenericArguments()[0]);
                                            generater.Emit(OpCodes.Newobj, property.PropertyType.GetConstructor(property.PropertyType.GetGenericArguments()));
                                            generater.Emit(OpCodes.Br_S, vCast);

                                            generater.MarkLabel(vNull);
                                            generater.Emit(OpCodes.Unbox_Any, property.PropertyType);

                                            generater.MarkLabel(vCast);
                                        }
                                        else
                                        {
                                            // Other value types are unboxed to the property type,
                                            // and reference types are cast by unbox.any, which
                                            // throws when the stored object has another type.
                                            generater.Emit(OpCodes.Unbox_Any, property.PropertyType);
                                        }
                                    }

                                    generater.Emit(OpCodes.Call, psetter);
                                    generater.MarkLabel(label);
                                }
                                else
                                {
                                    // Runs the same load, cast and set sequence as the optional
                                    // branch, but with no ContainsKey guard.
                                    generater.Emit(OpCodes.Ldarg_0);
                                    generater.Emit(OpCodes.Castclass, this.GetType());
                                    generater.Emit(OpCodes.Ldarg_1);
                                    generater.Emit(OpCodes.Ldc_I4_S, code);
                                    generater.Emit(OpCodes.Callvirt, pitem);
                                    if (property.PropertyType.IsByRef)
                                    {
                                        generater.Emit(OpCodes.Castclass, property.PropertyType);
                                    }
                                    else
                                    {
                                        generater.Emit(OpCodes.Unbox_Any, property.PropertyType);
                                    }
                                    generater.Emit(OpCodes.Call, psetter);
                                }
                            }
                            // The method ends after the last property block; a type with no marked
                            // properties gets a method that only returns.
                            generater.Emit(OpCodes.Ret);
                            setValueMethod = (System.Action<PacketBase, System.Collections.Generic.Dictionary<byte, object>>)setValueMethodInfo.CreateDelegate(typeof(System.Action<PacketBase, System.Collections.Generic.Dictionary<byte, object>>));

                            // Stored while still holding the lock, so later callers find it on
                            // the first lookup.
                            setValueMethodList[this.GetType()] = setValueMethod;
                        }
                    }
                }

                // キャッシュしていたメソッドに値をセットさせる
                setValueMethod(this, parameters);
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns a new dictionary with one entry per marked property, keyed by its Code. Any
        /// exception is recorded, including Add throwing when two properties share a code, and an
        /// empty dictionary is returned instead of a partial one.
        /// </summary>
        public virtual System.Collections.Generic.Dictionary<byte, object> GetPacket()
        {
            try
            {
                System.Func<PacketBase, System.Collections.Generic.Dictionary<byte, object>> getPacket;

                bool cached;
                lock (getPacketMethodList)
                {
                    cached = getPacketMethodList.TryGetValue(this.GetType(), out getPacket);
                }
                if (!cached)
                {
                    lock (getPacketMethodList)
                    {
                        if (!getPacketMethodList.TryGetValue(this.GetType(), out getPacket))
                        {
                            var types = new System.Type[] { typeof(PacketBase) };
                            var getPacketMethod = new System.Reflection.Emit.DynamicMethod("IlGetPacket", typeof(System.Collections.Generic.Dictionary<byte, object>), types);
                            var generater = getPacketMethod.GetILGenerator();

                            var padd = typeof(System.Collections.Generic.Dictionary<byte, object>).GetMethod("Add");
                            // Local 0 holds the dictionary being filled; it is created first and
                            // loaded again as the return value.
                            generater.DeclareLocal(typeof(System.Collections.Generic.Dictionary<byte, object>));
                            generater.Emit(OpCodes.Newobj, typeof(System.Collections.Generic.Dictionary<byte, object>).GetConstructor(System.Type.EmptyTypes));
                            generater.Emit(OpCodes.Stloc_0);
                            foreach (var property in this.GetType().GetProperties())
                            {
                                var attribute = System.Attribute.GetCustomAttribute(property, typeof(PacketParameterAttribute)) as PacketParameterAttribute;
                                if (attribute == null)
                                    continue;
                                var code = attribute.Code;
                                var pgetter = this.GetType().GetProperty(property.Name).GetGetMethod();

                                // An optional reference-type property is added only when its
                                // getter returns non-null. The getter is called twice, once for
                                // the test and once for the value.
                                if (attribute.IsOptional && property.PropertyType.IsClass)
                                {
                                    var label = generater.DefineLabel();
                                    generater.Emit(OpCodes.Ldarg_0);
                                    generater.Emit(OpCodes.Castclass, this.GetType());
                                    generater.Emit(OpCodes.Call, pgetter);
                                    generater.Emit(OpCodes.Brfalse_S, label);
                                    generater.Emit(OpCodes.Ldloc_0);
                                    generater.Emit(OpCodes.Ldc_I4_S, code);
                                    generater.Emit(OpCodes.Ldarg_0);
                                    generater.Emit(OpCodes.Castclass, this.GetType());
                                    generater.Emit(OpCodes.Call, pgetter);
                                    generater.Emit(OpCodes.Callvirt, padd);
                                    generater.MarkLabel(label);
                                }
                                else
                                {
                                    // An optional Nullable property is boxed; boxing a nullable
                                    // with no value yields null, so the comparison with null skips
                                    // the Add. For an int? holding 7 the entry is a boxed 7, and
                                    // an int? holding no value produces no entry.
                                    if (attribute.IsOptional && property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
                                    {
                                        var label = generater.DefineLabel();
                                        generater.Emit(OpCodes.Ldarg_0);
                                        generater.Emit(OpCodes.Castclass, this.GetType());
                                        generater.Emit(OpCodes.Call, pgetter);
                                        generater.Emit(OpCodes.Box, property.PropertyType);
                                        generater.Emit(OpCodes.Ldnull);
                                        generater.Emit(OpCodes.Beq_S, label);

                                        generater.Emit(OpCodes.Ldloc_0);
                                        generater.Emit(OpCodes.Ldc_I4_S, code);
                                        generater.Emit(OpCodes.Ldarg_0);
                                        generater.Emit(OpCodes.Castclass, this.GetType());
                                        generater.Emit(OpCodes.Call, pgetter);
                                        generater.Emit(OpCodes.Box, property.PropertyType);
                                        generater.Emit(OpCodes.Callvirt, padd);
                                        generater.MarkLabel(label);
                                    }
                                    else
                                    {
                                        // Required properties, and optional value types that are
                                        // not Nullable, are always added, even when a reference
                                        // value is null.
                                        generater.Emit(OpCodes.Ldloc_0);
                                        generater.Emit(OpCodes.Ldc_I4_S, code);
                                        generater.Emit(OpCodes.Ldarg_0);
                                        generater.Emit(OpCodes.Castclass, this.GetType());
                                        generater.Emit(OpCodes.Call, pgetter);
                                        // Types for which IsClass is false are boxed to fit the
                                        // object-valued dictionary; class types go in as they are.
                                        if (!property.PropertyType.IsClass)
                                            generater.Emit(OpCodes.Box, property.PropertyType);
                                        generater.Emit(OpCodes.Callvirt, padd);
                                    }
                                }
                            }
                            generater.Emit(OpCodes.Ldloc_0);
                            generater.Emit(OpCodes.Ret);
                            getPacket = (System.Func<PacketBase, System.Collections.Generic.Dictionary<byte, object>>)getPacketMethod.CreateDelegate(typeof(System.Func<PacketBase, System.Collections.Generic.Dictionary<byte, object>>));

                            getPacketMethodList[this.GetType()] = getPacket;
                        }
                    }
                }

                // キャッシュしていたメソッドに値を取得させる
                var parameters = getPacket(this);
                return parameters;
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return new System.Collections.Generic.Dictionary<byte, object>();
            }
        }
    }

    /// <summary>
    /// Marks a packet property for transfer: Code is the dictionary key it maps to, and IsOptional
    /// lets the key be absent on read and skipped on write when the value is null.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PacketParameterAttribute : System.Attribute
    {
        private byte code;
        private bool isOptional;
        public PacketParameterAttribute() { }
        /// <summary>
        /// The code as the first argument, the same as setting Code.
        /// </summary>
        public PacketParameterAttribute(byte code) { this.code = code; }
        public byte Code { get { return this.code; } set { this.code = value; } }
        /// <summary>
        /// Defaults to false, which makes the parameter required.
        /// </summary>
        public bool IsOptional { get { return this.isOptional; } set { this.isOptional = value; } }
    }
}
