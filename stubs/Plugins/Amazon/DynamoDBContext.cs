// Stand-in for the AWS SDK's DynamoDB object persistence model (Amazon.DynamoDBv2.DataModel): tables live in memory for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Amazon.DynamoDBv2.DataModel
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DynamoDBTableAttribute : Attribute
    {
        public DynamoDBTableAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DynamoDBHashKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DynamoDBPropertyAttribute : Attribute
    {
    }

    public class AmazonDynamoDBResult
    {
        public AmazonDynamoDBResult(Exception exception, object state)
        {
            Exception = exception;
            State = state;
        }

        public Exception Exception { get; private set; }
        public object State { get; private set; }
    }

    public delegate void AmazonDynamoDBCallback(AmazonDynamoDBResult result);

    public class DynamoDBContext
    {
        // Table name -> hash key -> item, shared by all contexts.
        static readonly Dictionary<string, Dictionary<object, object>> _tables = new Dictionary<string, Dictionary<object, object>>();

        public DynamoDBContext(AmazonDynamoDBClient client)
        {
            Client = client;
        }

        public AmazonDynamoDBClient Client { get; private set; }

        public BatchGet<T> CreateBatchGet<T>()
        {
            return new BatchGet<T>(Table(typeof(T)));
        }

        /// <summary>
        /// Stores the object itself in memory and calls back before returning; the real SDK writes
        /// the item to the DynamoDB service and calls back later, once the request completes.
        /// </summary>
        public void SaveAsync<T>(T value, AmazonDynamoDBCallback callback)
        {
            Table(typeof(T))[HashKey(typeof(T)).GetValue(value, null)] = value;
            callback(new AmazonDynamoDBResult(null, null));
        }

        static Dictionary<object, object> Table(Type type)
        {
            string name = type.GetCustomAttribute<DynamoDBTableAttribute>().TableName;
            Dictionary<object, object> table;
            if (!_tables.TryGetValue(name, out table))
            {
                table = new Dictionary<object, object>();
                _tables[name] = table;
            }
            return table;
        }

        static PropertyInfo HashKey(Type type)
        {
            return type.GetProperties().First(p => p.IsDefined(typeof(DynamoDBHashKeyAttribute), true));
        }
    }

    public class BatchGet<T>
    {
        readonly Dictionary<object, object> _table;
        readonly List<object> _keys = new List<object>();

        internal BatchGet(Dictionary<object, object> table)
        {
            _table = table;
            Results = new List<T>();
        }

        public List<T> Results { get; private set; }

        public void AddKey(object hashKey)
        {
            _keys.Add(hashKey);
        }

        /// <summary>
        /// Reads the in-memory table and calls back at once, skipping keys that were never saved;
        /// the real SDK requests the items from DynamoDB and fills Results with newly loaded
        /// objects.
        /// </summary>
        public void ExecuteAsync(AmazonDynamoDBCallback callback)
        {
            Results = new List<T>();
            foreach (object key in _keys)
            {
                object item;
                if (_table.TryGetValue(key, out item))
                {
                    Results.Add((T)item);
                }
            }
            callback(new AmazonDynamoDBResult(null, null));
        }
    }
}
