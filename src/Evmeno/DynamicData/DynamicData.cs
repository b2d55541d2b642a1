/*
 * Stores a bag of typed values in pooled wrapper objects so mixed data can travel with an action.
 * Each setter spawns a DynamicValue subclass from DynamicDataPoolManager, fills its value and
 * appends it to a list. When the key is not blank, the setter also indexes the wrapper in a
 * dictionary. Readers fetch a value either by position with the wrapper type or by key with the
 * value type. Clear_Func and Despawn_Func hand each wrapper back to the same pool, so a bag or
 * wrapper read after despawning holds cleared values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno.DynamicData {
public sealed class DynamicData {
        public string dataKey;

        /// <summary>
        /// Holds every wrapper in insertion order, keyed or not and including duplicate keys; the
        /// index lookup and Clear_Func walk this list.
        /// </summary>
        public List<DynamicValue> dyValueList;

        /// <summary>
        /// Points each non-blank key at the latest wrapper stored under it; an older wrapper with
        /// the same key stays in the list but is reachable only by index.
        /// </summary>
        private Dictionary<string, DynamicValue> dyValueDic;

        /// <summary>
        /// Returns the wrapper at a list position only if it is of the requested wrapper type. With
        /// the list [Int, Str], index 1 as DynamicValueStr succeeds, index 1 as DynamicValueInt
        /// fails, and index 2 or -1 fails the range check; a null list also yields false with a
        /// default out value.
        /// </summary>
        public bool TryGetValue<TDynamicValue>( int _index, out TDynamicValue _value) 
        where TDynamicValue :
            DynamicValue {
            if(this.dyValueList is not null && 
                0 <= _index && _index < this.dyValueList.Count &&
                this.dyValueList[ _index ] is TDynamicValue dynamicValueLocal ) {
                _value = dynamicValueLocal;
                return true;
            } // if 문 종료

            _value = default;
            return false;
        }

        /// <summary>
        /// Starts with a null key and empty collections; Get assigns the key after the pool hands
        /// out an instance.
        /// </summary>
        private DynamicData() {
            this.dataKey     = null;
            this.dyValueList = new();
            this.dyValueDic  = new();
        }

        public DynamicData( string _dataKey ) {
            this.dataKey     = _dataKey;
            this.dyValueList = new();
            this.dyValueDic  = new();
        }

        /// <summary>
        /// Applies entries in array order, so for a repeated key the last entry wins the key lookup
        /// while all entries stay in the list; a null array throws when iterated.
        /// </summary>
        public void SetValue_Func( DynamicSerializedData[] _dataArr ) {
            foreach(var data in _dataArr) {
                SetValue_Func( data );
            }
        }

        /// <summary>
        /// Casts the boxed value according to valueType and routes it to the matching typed setter.
        /// Value types unbox only from the exact boxed type, so an Int entry holding a boxed long
        /// throws InvalidCastException and a null value throws; reference types accept null.
        /// </summary>
        public void SetValue_Func( DynamicSerializedData _data) {
            switch( _data.valueType ) {
                case DynamicValueType.Int:
                    this.SetValue_Func( (int) _data.value, _data.key );
                    break;

                case DynamicValueType.Str:
                    this.SetValue_Func( (string) _data.value, _data.key );
                    break;

                case DynamicValueType.Float:
                    this.SetValue_Func( (float) _data.value, _data.key );
                    break;

                case DynamicValueType.Bool:
                    this.SetValue_Func( (bool) _data.value, _data.key );
                    break;

                case DynamicValueType.Collision2D:
                    this.SetValue_Func( (Collision2D) _data.value, _data.key );
                    break;

                case DynamicValueType.DynamicInterface:
                    // T is inferred as IDynamicValue here, so the wrapper is
                    // DynamicValueInterface<IDynamicValue> whatever the runtime type of the value.
                    this.SetIDyValue_Func( (IDynamicValue) _data.value , _data.key );
                    break;

                case DynamicValueType.Collider2D:
                    this.SetValue_Func( (Collider2D) _data.value, _data.key );
                    break;

                case DynamicValueType.GameObject:
                    this.SetValue_Func( (GameObject) _data.value , _data.key);
                    break;

                case DynamicValueType.Infinite:
                    this.SetValue_Func( (Evmeno.Infinite.Infinite) _data.value, _data.key );
                    break;

                // ProjectBelong and any unlisted type add nothing and raise no error.
                case DynamicValueType.ProjectBelong:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Takes an instance from the pool and then overwrites its key, so the result carries
        /// _dataKey whatever key the instance held before.
        /// </summary>
        public static DynamicData Get( string _dataKey = null ) {
            var instance = DynamicDataPoolManager.Instance.Spawn_Func( _dataKey );
            instance.dataKey = _dataKey;
            return instance;        
        }

        /// <summary>
        /// Empties the bag first, which returns every wrapper to the pool, and only then returns
        /// the bag itself.
        /// </summary>
        public void Despawn_Func() {
            this.Clear_Func();
            DynamicDataPoolManager.Instance.DespawnData_Func( this );
        }

        /// <summary>
        /// Despawns each wrapper before clearing both collections, so the wrappers go back to the
        /// pool with their values reset; dataKey is left unchanged.
        /// </summary>
        public void Clear_Func() {
            for( int i = 0; i < this.dyValueList.Count; i++ ) {
                dyValueList[ i ].Despawn_Func();
            }
            this.dyValueList.Clear();
            this.dyValueDic.Clear();
        }

        public bool IsCompareKey_Func( string _key ) {
            return Evmeno_Library.IsCompare_Func( this.dataKey, _key );
        }

        ~DynamicData() {
            this.Despawn_Func();
        }

        /// <summary>
        /// Answers from the key dictionary only, so a value stored without a key reports false, as
        /// does one whose key was overwritten and then removed; blank keys return false before the
        /// lookup.
        /// </summary>
        public bool HasValue_Func( string _key) {
            if(string.IsNullOrWhiteSpace( _key )) {
                return false;
            }

            return this.dyValueDic.ContainsKey( _key );
        }

        /// <summary>
        /// Falls back to _default when the key is absent or the stored value type differs from T; a
        /// value stored as int and read with T = float returns _default, not a converted number.
        /// </summary>
        public T GetValue_Func< T >( string _key, T _default = default ) {
            if (this.TryGetValue( _key, out T value)) {
                return value;
            }

            return _default;
        }

        /// <summary>
        /// Matches only wrappers deriving DynamicValue&lt;T&gt; with exactly that T, so values
        /// stored through SetIDyValue_Func are never found here and need the index overload. A null
        /// key makes the dictionary throw ArgumentNullException.
        /// </summary>
        public bool TryGetValue< T >( string _key, out T _value ) {
            if( this.dyValueDic.TryGetValue( _key, out DynamicValue valueBase ) &&
                valueBase is DynamicValue< T > dynamicValue )
            {
                _value = dynamicValue.value;
                return true;
            }

            _value = default;
            return false;
        }

        /// <summary>
        /// Removes only the wrapper that the key currently points at. After setting 1 and then 2
        /// under "hp", removal despawns the 2, leaves 1 at index 0 and drops the key, so
        /// HasValue_Func("hp") then returns false.
        /// </summary>
        public void RemoveValue_Func( string _key ) {
            if( this.dyValueDic.TryGetValue( _key, out DynamicValue data ) ) {
                data.Despawn_Func();
                this.dyValueList.Remove( data );
                this.dyValueDic.Remove( _key );                
            }
        }

        /// <summary>
        /// Wraps a reference that implements IDynamicValue; like every setter it always appends,
        /// and a non-blank key replaces an earlier key entry without removing the older wrapper
        /// from the list.
        /// </summary>
        public void SetIDyValue_Func< T >( T _value, string _key = null ) where T : class, IDynamicValue {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func<DynamicValueInterface<T>>( _key );
            data.value = _value;

            this.dyValueList.Add( data );

            if ( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( string _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueStr >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( Evmeno.DirtyValue.DirtyInt _value, string _key = null ) {
            // Reads GetValue once and stores the result through the plain overload under the same
            // key rules.
            this.SetValue_Func(_value.GetValue, _key);
        }

        public void SetValue_Func( int _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueInt >(_key);
            data.value = _value;
            
            this.dyValueList.Add( data );

            if(!string.IsNullOrWhiteSpace(_key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( Evmeno.DirtyValue.DirtyFloat _value, string _key = null ) {
            this.SetValue_Func( _value.GetValue, _key );
        }

        public void SetValue_Func( float _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueFloat >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( bool _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueBool >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( Collision2D _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueCollision2D >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( Collider2D _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueCollider2D >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( GameObject _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueGameObject >(_key);
            data.value = _value;

            this.dyValueList.Add( data );

            if( !string.IsNullOrWhiteSpace( _key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }

        public void SetValue_Func( Evmeno.DirtyValue.DirtyInfinite _value, string _key = null ) {
            this.SetValue_Func( _value.GetValue, _key );
        }

        public void SetValue_Func( Evmeno.Infinite.Infinite _value, string _key = null ) {
            var data = DynamicDataPoolManager.Instance.SpawnValue_Func< DynamicValueInfinite >(_key);
            data.value = _value;
            
            this.dyValueList.Add( data );

            if(!string.IsNullOrWhiteSpace(_key ) ) {
                this.dyValueDic[ _key ] = data;
            }
        }
}

/// <summary>
/// Carries one serialized entry; valueType selects the cast that SetValue_Func applies to the boxed
/// value, so the two must agree.
/// </summary>
public class DynamicSerializedData {
    public DynamicValueType valueType;
    public string key;
    public object value;

    public DynamicSerializedData() { }
    
}

/// <summary>
/// Base of every pooled wrapper; GetValueType reports the wrapper's kind without a type test.
/// </summary>
public abstract class DynamicValue {
    public string key;

    public abstract DynamicValueType GetValueType {
        get;
    }

    public abstract void Clear_Func();

    /// <summary>
    /// Resets the value before handing the wrapper back, so a wrapper returned this way holds no
    /// stale value.
    /// </summary>
    public void Despawn_Func() {
        this.Clear_Func();
        DynamicDataPoolManager.Instance.DespawnValue_Func( this );
    }

    /// <summary>
    /// Shared by each subclass's parameterless Spawn_Func, which passes no key.
    /// </summary>
    protected static T Spawn_Func<T>( string _key = null ) where T : DynamicValue, new() {
        return DynamicDataPoolManager.Instance.SpawnValue_Func<T>( _key );
    }

}

/// <summary>
/// Adds the typed value field that the key-based TryGetValue matches on; Clear_Func resets it to
/// default, and each subclass overrides it with the same reset written out.
/// </summary>
public abstract class DynamicValue< T > : DynamicValue {
    public T value;

    public override void Clear_Func() {
        this.value = default;
    }
}

public class DynamicValueStr : DynamicValue< string > {
    public override DynamicValueType GetValueType => DynamicValueType.Str;

    public override void Clear_Func() {
        this.value = null;
    }

    public static DynamicValueStr Spawn_Func() {
        return Spawn_Func<DynamicValueStr>();
    }
}

public class DynamicValueInt : DynamicValue< int > {
    public override DynamicValueType GetValueType => DynamicValueType.Int;

    public override void Clear_Func() {
        this.value = 0;
    }

    public static DynamicValueInt Spawn_Func() {
        return Spawn_Func<DynamicValueInt>();
    }
    
}

public class DynamicValueFloat : DynamicValue< float > {
    public override DynamicValueType GetValueType => DynamicValueType.Float;

    public override void Clear_Func() {
        this.value = 0;
    }

    public static DynamicValueFloat Spawn_Func() {
        return Spawn_Func<DynamicValueFloat>();
    }
    
}

public class DynamicValueBool : DynamicValue< bool > {
    public override DynamicValueType GetValueType => DynamicValueType.Bool;

    public override void Clear_Func() {
        this.value = false;
    }

    public static DynamicValueBool Spawn_Func() {
        return Spawn_Func<DynamicValueBool>();
    }
    
}

public class DynamicValueCollision2D : DynamicValue< Collision2D > {
    public override DynamicValueType GetValueType => DynamicValueType.Collision2D;

    public override void Clear_Func() {
        this.value = null;
    }

    public static DynamicValueCollision2D Spawn_Func() {
        return Spawn_Func< DynamicValueCollision2D >();
    }
}

/// <summary>
/// Derives from DynamicValue rather than DynamicValue&lt;T&gt;, so its value is reachable only by
/// casting the wrapper, as the index overload of TryGetValue does.
/// </summary>
public class DynamicValueInterface< T > : DynamicValue where T : class, IDynamicValue  {
    public T value;
    public override DynamicValueType GetValueType => DynamicValueType.DynamicInterface;

    public override void Clear_Func() {
        this.value = null;
    }

    public static DynamicValueInterface<T> Spawn_Func() {
        return Spawn_Func< DynamicValueInterface<T> >();
    }
}

public class DynamicValueCollider2D : DynamicValue< Collider2D > {
    public override DynamicValueType GetValueType => DynamicValueType.Collider2D;

    public override void Clear_Func() {
        this.value = null;
    }

    public static DynamicValueCollider2D Spawn_Func() {
        return Spawn_Func<DynamicValueCollider2D>();
    }
}

public class DynamicValueGameObject : DynamicValue< GameObject > {
    public override DynamicValueType GetValueType => DynamicValueType.GameObject;

    public override void Clear_Func() {
        this.value = null;
    }

    public static DynamicValueGameObject Spawn_Func() {
        return Spawn_Func<DynamicValueGameObject>();
    }
}

public class DynamicValueInfinite : DynamicValue< Evmeno.Infinite.Infinite > {
    public override DynamicValueType GetValueType => DynamicValueType.Infinite;

    public override void Clear_Func() {
        this.value = 0;
    }

    public static DynamicValueInfinite Spawn_Func() {
        return Spawn_Func< DynamicValueInfinite >();
    }
    
}

}
