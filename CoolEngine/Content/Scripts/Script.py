import clr
clr.AddReference("CoolEngine")
from CoolEngine.Engine import CommandParser

def run(command_line):
    return CommandParser.RunCommand(command_line)
