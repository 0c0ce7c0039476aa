// Example: the connector's configuration chain, well-known folders and SQL Anywhere type map.
// Options go as --Key=value; the one argument without a leading '-' names an SADbType.
using System;
using System.Linq;
using King.Connector.Common.Configuration;
using King.Connector.Common.DataAccess;
using King.Connector.Common.FileSytem;
using King.Connector.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Sap.Data.SQLAnywhere;

// The connector's default configuration sources are added with the raw args, so --Key=value
// options reach the same configuration.
using var host = Host.CreateDefaultBuilder(args)
    .ConfigureAppConfiguration((context, configuration) => configuration.AddKingConnectorDefaultConfiguration(context.HostingEnvironment, args))
    .Build();
var configuration = host.Services.GetRequiredService<IConfiguration>();

// Get returns null for an absent section, so a new BocasConversationOptions supplies the defaults
// instead.
var bocas = configuration.GetSection(BocasConversationOptions.SectionName).Get<BocasConversationOptions>() ?? new BocasConversationOptions();
Console.WriteLine($"BocasConversation:Endpoint = {bocas.Endpoint}");
Console.WriteLine($"BocasConversation:ReplyMustArriveInNumberOfSeconds = {bocas.ReplyMustArriveInNumberOfSeconds}");
// The indexer gives null for a key that no source sets.
Console.WriteLine($"KingJobs:TimeoutInSeconds = {configuration["KingJobs:TimeoutInSeconds"] ?? "(not set)"}");

foreach (var directory in Enum.GetValues<ConnectorWellKnownDirectory>())
{
    // The -15 left-aligns the enum name in a 15-character column.
    Console.WriteLine($"{directory,-15} {directory.GetDirectory()}");
}

// Falls back to UnsignedInt when every argument begins with '-'.
var typeName = args.FirstOrDefault(arg => !arg.StartsWith('-')) ?? nameof(SADbType.UnsignedInt);
// The parse ignores case, so "bigint" matches BigInt.
Console.WriteLine(Enum.TryParse<SADbType>(typeName, true, out var saDbType)
    ? $"SADbType.{saDbType} holds a {SqlAnywhereTypeResolver.GetClrType(saDbType)}"
    : $"{typeName} is not an SADbType");
