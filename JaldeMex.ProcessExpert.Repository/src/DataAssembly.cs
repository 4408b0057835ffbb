// The domain assembly (which compiles this folder) holds the persistable classes the schema check reads.
[assembly: JaldeMex.ProcessExpert.Data.DataAssembly]
