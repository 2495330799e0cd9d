// Part of the stand-ins for the three service programs (see ServiceHost.cs): reads a FlatBuffers
// table of the part-004 types into its field values by name, and builds a table of a type from
// such values, through the members every generated table has (Start<Table>, Add<Field>,
// End<Table>, Create<Field>Vector, <Field>Length with <Field>(i), Create<Struct>, <Union>Type
// with <Union><T>()). This is how a stand-in stores what a set request carried and answers the
// matching get with it.
using System.Reflection;
using Google.FlatBuffers;

namespace BELDATIX.Stubs.Services;

internal static class Tables
{
    /// <summary>
    /// Passed as the table type of a generated union accessor, it gives where that table sits in
    /// its buffer.
    /// </summary>
    internal struct At : IFlatbufferObject
    {
        public int Position;
        public ByteBuffer ByteBuffer { get; private set; }
        public void __init(int _i, ByteBuffer _bb) { Position = _i; ByteBuffer = _bb; }
    }

    /// <summary>
    /// The table of the given type that sits at position in bb, boxed.
    /// </summary>
    public static object Open(Type tableType, ByteBuffer bb, int position)
    {
        var table = (IFlatbufferObject)Activator.CreateInstance(tableType)!;
        table.__init(position, bb);
        return table;
    }

    /// <summary>
    /// Field name to value: scalars, enums and strings as they are, vectors as arrays, tables and
    /// structs as nested dictionaries.
    /// </summary>
    public static Dictionary<string, object?> Read(object table)
    {
        var type = table.GetType();
        var fields = new Dictionary<string, object?>();
        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.Name == nameof(IFlatbufferObject.ByteBuffer) || property.GetIndexParameters().Length > 0)
                continue;
            if (property.Name.EndsWith("Length") && type.GetMethod(property.Name[..^6], [typeof(int)]) is { } element)
            {
                var items = new object?[(int)property.GetValue(table)!];
                for (var i = 0; i < items.Length; i++)
                    items[i] = Value(element.Invoke(table, [i]));
                fields[element.Name] = items;
            }
            else
            {
                fields[property.Name] = Value(property.GetValue(table));
                // A union: its type field <Union>Type, its table through the generic <Union>().
                if (property.Name.EndsWith("Type") && UnionMember(type, property.Name[..^4], fields[property.Name]) is { } member
                    && type.GetMethod(property.Name[..^4], Type.EmptyTypes)?.MakeGenericMethod(typeof(At)).Invoke(table, null) is At at)
                    fields[property.Name[..^4]] = Read(Open(member, at.ByteBuffer, at.Position));
            }
        }
        return fields;
    }

    private static object? Value(object? value) => value is IFlatbufferObject nested ? Read(nested) : value;

    /// <summary>
    /// Builds a table of tableType from field values (as Read gives them); fields the type lacks
    /// are left out, fields missing from the values keep the type's default. Returns the offset.
    /// </summary>
    public static int Build(FlatBufferBuilder builder, Type tableType, IReadOnlyDictionary<string, object?> fields)
    {
        var adds = tableType.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .Where(m => m.Name.StartsWith("Add") && m.GetParameters().Length == 2
                        && m.GetParameters()[0].ParameterType == typeof(FlatBufferBuilder)
                        && fields.TryGetValue(m.Name[3..], out var value) && Fits(m.GetParameters()[1].ParameterType, value))
            .ToList();

        // Strings, vectors and child tables have to be finished before the table is started.
        var offsets = new Dictionary<MethodInfo, object>();
        foreach (var add in adds)
        {
            var name = add.Name[3..];
            var kind = add.GetParameters()[1].ParameterType;
            var value = fields[name]!;
            if (kind == typeof(StringOffset))
                offsets[add] = builder.CreateString((string)value);
            else if (kind == typeof(VectorOffset))
                offsets[add] = Vector(builder, tableType, name, (Array)value);
            else if (IsOffset(kind, out var child) && !IsStruct(child))
                offsets[add] = MakeOffset(kind, Build(builder, child, (IReadOnlyDictionary<string, object?>)value));
            else if (kind == typeof(int) && UnionMember(tableType, name, fields.GetValueOrDefault(name + "Type")) is { } member)
                offsets[add] = Build(builder, member, (IReadOnlyDictionary<string, object?>)value);
        }
        // A union is written only when its table was built, and its type only with it.
        adds.RemoveAll(add => IsUnion(tableType, add.Name[3..]) && !offsets.ContainsKey(add));
        adds.RemoveAll(add => add.Name.EndsWith("Type") && IsUnion(tableType, add.Name[3..^4]) && !offsets.Keys.Any(a => a.Name == add.Name[..^4]));

        tableType.GetMethod("Start" + tableType.Name, [typeof(FlatBufferBuilder)])!.Invoke(null, [builder]);
        foreach (var add in adds)
        {
            var kind = add.GetParameters()[1].ParameterType;
            var value = fields[add.Name[3..]]!;
            // A struct is written inline, so it is created inside the open table.
            var argument = offsets.TryGetValue(add, out var offset) ? offset
                : IsOffset(kind, out var structType) ? MakeOffset(kind, Struct(builder, structType, (IReadOnlyDictionary<string, object?>)value))
                : Scalar(kind, value);
            add.Invoke(null, [builder, argument]);
        }
        var end = tableType.GetMethod("End" + tableType.Name, [typeof(FlatBufferBuilder)])!.Invoke(null, [builder])!;
        return OffsetValue(end);
    }

    private static VectorOffset Vector(FlatBufferBuilder builder, Type tableType, string name, Array values)
    {
        var items = values.Cast<object?>().ToArray();
        var create = tableType.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == "Create" + name + "Vector" && m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType.IsArray);
        if (create is null)
        {
            // A vector of structs: each is written inline, last first.
            var structType = Nullable.GetUnderlyingType(tableType.GetMethod(name, [typeof(int)])!.ReturnType)!;
            tableType.GetMethod("Start" + name + "Vector")!.Invoke(null, [builder, items.Length]);
            for (var i = items.Length - 1; i >= 0; i--)
                Struct(builder, structType, (IReadOnlyDictionary<string, object?>)items[i]!);
            return builder.EndVector();
        }

        var elementType = create.GetParameters()[1].ParameterType.GetElementType()!;
        // An enum name the type lacks is left out of the vector (and reported), not the whole table.
        foreach (var unknown in items.OfType<string>().Where(n => elementType.IsEnum && !Enum.TryParse(elementType, n, true, out _)))
            Console.WriteLine($"{elementType.Name} has no member {unknown}; left out of {tableType.Name}.{name}.");
        items = items.Where(i => i is not string n || !elementType.IsEnum || Enum.TryParse(elementType, n, true, out _)).ToArray();
        var elements = Array.CreateInstance(elementType, items.Length);
        for (var i = 0; i < items.Length; i++)
            elements.SetValue(
                elementType == typeof(StringOffset) ? builder.CreateString((string)items[i]!)
                : IsOffset(elementType, out var child) ? MakeOffset(elementType, Build(builder, child, (IReadOnlyDictionary<string, object?>)items[i]!))
                : Scalar(elementType, items[i]!), i);
        return (VectorOffset)create.Invoke(null, [builder, elements])!;
    }

    private static int Struct(FlatBufferBuilder builder, Type structType, IReadOnlyDictionary<string, object?> fields)
    {
        var create = structType.GetMethod("Create" + structType.Name)!;
        var arguments = create.GetParameters().Select(p => p.ParameterType == typeof(FlatBufferBuilder) ? builder
            : fields.FirstOrDefault(f => string.Equals(f.Key, p.Name!.Replace("_", ""), StringComparison.OrdinalIgnoreCase)).Value is { } value ? Scalar(p.ParameterType, value)
            : Activator.CreateInstance(p.ParameterType)!).ToArray();
        return OffsetValue(create.Invoke(null, arguments)!);
    }

    /// <summary>
    /// Whether a value read from one table can fill a field of this kind in another.
    /// </summary>
    private static bool Fits(Type kind, object? value) =>
        value is not null && (kind == typeof(StringOffset) ? value is string
            : kind == typeof(VectorOffset) ? value is Array
            : value is IReadOnlyDictionary<string, object?> ? IsOffset(kind, out _) || kind == typeof(int)
            : !IsOffset(kind, out _) && value is IConvertible && (value is not string || kind.IsEnum));

    /// <summary>
    /// An enum value may also be given by its name, in any case.
    /// </summary>
    private static object Scalar(Type kind, object value) =>
        kind.IsEnum && value is string name ? Enum.Parse(kind, name, ignoreCase: true)
        : kind.IsEnum ? Enum.ToObject(kind, Convert.ChangeType(value, Enum.GetUnderlyingType(kind)))
        : Convert.ChangeType(value, kind);

    private static bool IsUnion(Type tableType, string name) =>
        tableType.GetMethod("Add" + name + "Type") is not null && tableType.GetMethod("Add" + name)?.GetParameters()[1].ParameterType == typeof(int);

    /// <summary>
    /// The table type of a union's member: the type named like the member, else the one its
    /// <Union>As<Table> accessor returns whose name starts like the member (KeyBoard:
    /// KeyboardDefinition). Null for NONE or when the table has no such union.
    /// </summary>
    private static Type? UnionMember(Type tableType, string union, object? member)
    {
        if (member is null || !member.GetType().IsEnum || Convert.ToInt64(member) == 0)
            return null;
        var name = member.ToString()!;
        var tables = tableType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name.StartsWith(union + "As") && m.GetParameters().Length == 0 && typeof(IFlatbufferObject).IsAssignableFrom(m.ReturnType))
            .Select(m => m.ReturnType).ToList();
        return tables.FirstOrDefault(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
               ?? tables.FirstOrDefault(t => t.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase));
    }

    private static bool IsOffset(Type kind, out Type target)
    {
        var isOffset = kind.IsGenericType && kind.GetGenericTypeDefinition() == typeof(Offset<>);
        target = isOffset ? kind.GetGenericArguments()[0] : typeof(void);
        return isOffset;
    }

    private static bool IsStruct(Type type) =>
        type.GetField("__p", BindingFlags.NonPublic | BindingFlags.Instance)?.FieldType == typeof(Struct);

    private static object MakeOffset(Type kind, int value) => Activator.CreateInstance(kind, value)!;

    private static int OffsetValue(object offset) => (int)offset.GetType().GetField("Value")!.GetValue(offset)!;
}
