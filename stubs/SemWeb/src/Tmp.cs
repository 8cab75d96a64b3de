namespace SemWeb { }
